// Stand-in for DryIoc: the container rules, the constructor choice (Made, FactoryMethod) and the
// parameter selection (Parameters, Request) that garriTra.IoC sets.
using System;

namespace DryIoc
{
    public enum IfAlreadyRegistered
    {
        AppendNotKeyed,
        Throw,
        Keep,
        Replace
    }

    /// <summary>
    /// Which rules a container follows; each With... returns a changed copy.
    /// </summary>
    public sealed class Rules
    {
        public static readonly Rules Default = new Rules();

        public bool AutoConcreteTypeResolution { get; private set; }

        public Made Made { get; private set; } = Made.Default;

        public IfAlreadyRegistered DefaultIfAlreadyRegistered { get; private set; } = IfAlreadyRegistered.AppendNotKeyed;

        /// <summary>
        /// Set by DryIoc.MefAttributedModel: [ImportingConstructor] picks the constructor and
        /// [Import] members are filled.
        /// </summary>
        public bool MefAttributedModel { get; private set; }

        public Rules WithAutoConcreteTypeResolution() => Copy(r => r.AutoConcreteTypeResolution = true);

        public Rules With(Made made) => Copy(r => r.Made = made ?? Made.Default);

        public Rules WithDefaultIfAlreadyRegistered(IfAlreadyRegistered rule) => Copy(r => r.DefaultIfAlreadyRegistered = rule);

        internal Rules WithMefAttributedModel() => Copy(r => r.MefAttributedModel = true);

        private Rules Copy(Action<Rules> change)
        {
            var rules = (Rules)MemberwiseClone();
            change(rules);
            return rules;
        }
    }

    /// <summary>
    /// How a service is made: which constructor, and where parameter values come from.
    /// </summary>
    public class Made
    {
        public static readonly Made Default = new Made(null, null);

        private Made(FactoryMethod factoryMethod, ParameterSelector parameters)
        {
            FactoryMethod = factoryMethod;
            Parameters = parameters;
        }

        public FactoryMethod FactoryMethod { get; }

        public ParameterSelector Parameters { get; }

        public static Made Of(FactoryMethod factoryMethod = null, ParameterSelector parameters = null) => new Made(factoryMethod, parameters);

        public static implicit operator Made(ParameterSelector parameters) => Of(parameters: parameters);
    }

    /// <summary>
    /// The rule that chooses the constructor of an implementation type.
    /// </summary>
    public sealed class FactoryMethod
    {
        /// <summary>
        /// The constructor with the most parameters whose arguments can all be resolved.
        /// </summary>
        public static readonly FactoryMethod ConstructorWithResolvableArguments = new FactoryMethod();
    }

    /// <summary>
    /// What the container is resolving when it asks a parameter selector for a value.
    /// </summary>
    public sealed class Request
    {
        internal Request(IContainer container, Type serviceType)
        {
            Container = container;
            ServiceType = serviceType;
        }

        public IContainer Container { get; }

        public Type ServiceType { get; }
    }

    /// <summary>
    /// Gives a value for a constructor parameter, or null when the container resolves it itself.
    /// </summary>
    public delegate Func<Request, object> ParameterSelector(System.Reflection.ParameterInfo parameter);

    public static class Parameters
    {
        public static readonly ParameterSelector Of = parameter => null;

        /// <summary>
        /// Every parameter of type T takes its value from getValue.
        /// </summary>
        public static ParameterSelector Type<T>(this ParameterSelector source, Func<Request, T> getValue) =>
            parameter => parameter.ParameterType == typeof(T) ? request => getValue(request) : source(parameter);
    }
}
