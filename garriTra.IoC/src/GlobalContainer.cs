/*
 * Holds one process-wide DryIoc container, built once when the class is first used.
 */
using DryIoc;
using DryIoc.MefAttributedModel;

namespace garriTra.IoC
{
    public static class GlobalContainer
    {
        private static readonly IContainer container;

        static GlobalContainer()
        {
            // Reads MEF attributes, resolves unregistered concrete types, uses constructors whose
            // arguments resolve, and lets later registrations replace earlier ones.
            container = new Container(AttributedModel.WithMefAttributedModel(Rules.Default
                .WithAutoConcreteTypeResolution()
                .With(Made.Of(FactoryMethod.ConstructorWithResolvableArguments))
                .WithDefaultIfAlreadyRegistered(IfAlreadyRegistered.Replace)));
        }

        public static IContainer Instance => container;
    }
}
