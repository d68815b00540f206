using Vanara.Extensions.Reflection;

namespace garriTra.Helpers.ComHelper
{
    public static class InvokeHelper
    {
        /// <summary>
        /// Walks "Parent" properties upward and returns the first ancestor of type T; the object
        /// itself is never tested. A null parent ends the walk with default.
        /// </summary>
        public static T ParentOf<T>(this object obj)
        {
            do
            {
                obj = obj.GetPropertyValue<object>("Parent");

                if (obj is null)
                {
                    return default;
                }
            } while (!(obj is T ret));

            return (T)obj;
        }
    }
}
