/*
 * Two string constants, each equal to its own name, keying a tutorial entry and a ribbon button
 * image.
 */
namespace garriTra.Plugins.AnimationSequence.Properties {
    
    
    public class ResourcesExKeys {
        
        public const string AnimationSequence_Tutorial_1 = "AnimationSequence_Tutorial_1";
        
        public const string RibbonButtonAnimationSequence_Image = "RibbonButtonAnimationSequence_Image";
    }
}
