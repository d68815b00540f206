/*
 * Stores a group kind, an index and a shape name, set once in the constructor and exposed
 * read-only, so this class itself never raises its inherited change notification.
 */
using MvvmCross.ViewModels;

namespace garriTra.Plugins.AnimationSequence.Models
{
    public class AnimationGroup : MvxNotifyPropertyChanged
    {
        private readonly AnimationGroupKind _kind;
        private readonly int _index;
        private readonly string _shapeName;

        public AnimationGroup(AnimationGroupKind kind, int index, string shapeName)
        {
            _kind = kind;
            _index = index;
            _shapeName = shapeName;
        }

        public AnimationGroupKind Kind => _kind;

        public int Index => _index;

        public string ShapeName => _shapeName;
    }
}
