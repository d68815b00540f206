/*
 * Attribute holding one string name, set once by the constructor and read through Name unchecked.
 */
namespace garriTra.Models.Plugin
{
    public class NativeAttribute : System.Attribute
    {
        private readonly string name;

        public NativeAttribute(string name)
        {
            this.name = name;
        }

        public string Name => this.name;
    }
}
