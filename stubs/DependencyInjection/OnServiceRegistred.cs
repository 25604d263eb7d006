// Stand-in for the Galralin framework: actions run for each conventionally registered class.
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.DependencyInjection
{
    public interface IOnServiceRegistredContext
    {
        Type ImplementationType { get; }
    }

    public class OnServiceRegistredContext : IOnServiceRegistredContext
    {
        public OnServiceRegistredContext(Type implementationType)
        {
            ImplementationType = implementationType;
        }

        public Type ImplementationType { get; }
    }

    /// <summary>The actions given to OnRegistered, kept in the service collection for the module start.</summary>
    public class ServiceRegistrationActionList : List<Action<IOnServiceRegistredContext>>
    {
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class ServiceCollectionRegistrationActionExtensions
    {
        public static void OnRegistered(this IServiceCollection services, Action<IOnServiceRegistredContext> registrationAction)
        {
            services.GetRegistrationActionList().Add(registrationAction);
        }

        public static ServiceRegistrationActionList GetRegistrationActionList(this IServiceCollection services)
        {
            var actionList = (ServiceRegistrationActionList)services
                .FirstOrDefault(d => d.ServiceType == typeof(ServiceRegistrationActionList))?.ImplementationInstance;
            if (actionList == null)
            {
                actionList = new ServiceRegistrationActionList();
                services.AddSingleton(actionList);
            }

            return actionList;
        }
    }
}
