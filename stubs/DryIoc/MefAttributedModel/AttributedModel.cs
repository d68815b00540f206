// Stand-in for DryIoc.MefAttributedModel: the rule that makes a container follow the MEF attributes
// ([ImportingConstructor] chooses the constructor, [Import] properties are filled).
namespace DryIoc.MefAttributedModel
{
    public static class AttributedModel
    {
        public static Rules WithMefAttributedModel(this Rules rules) => rules.WithMefAttributedModel();
    }
}
