/*
 * An empty class whose parameterless constructor does nothing.
 */
namespace garriTra.Views
{
    public class ControlHostEx
    {
        public ControlHostEx() {
        }
    }
}
