/*
 * Wires the data layer for a loaded project. It adds the licensed source prefixes to TagBinding
 * and initializes both ServiceContext and ViewServiceContext with the connection settings that
 * match the project's connection type. It then connects the data client and sets the read interval
 * on both providers.
 */
using DataAccess.CommonBinding;
using DataAccess.Service;
using DataAccess.ViewService;
using Trainer.Model.Project;

namespace Trainer.App.Viewer
{
    internal sealed partial class BootLoader
    {
        /// <summary>
        /// Подключает сервис данных по типу соединения проекта. Разрешённые источники даёт только
        /// проект, прошедший обе проверки лицензии.
        /// </summary>
        private static void SericeContextInitializer(ModelProject project)
        {
            // A project that fails either check adds no prefixes, so TagBinding keeps only the
            // prefixes it already allowed.
            if (project.ExtensionIdVerificationIsSuccess() && project.ExtensionSecondIdVerificationIsSuccess())
            {
                foreach (var source in project.Extension.Sources)
                {
                    TagBinding.AddSourcePrefixAllowed(source);
                }
            }

            // Connection types other than these three initialize neither context here.
            switch (project.ConnectionType)
            {
                case DataAccessEngineType.OPC:
                    ServiceContext.Initialize(project.OpcConnection);
                    ViewServiceContext.Initialize(project.OpcConnection);
                    break;
                case DataAccessEngineType.MessageQueue:
                    ServiceContext.Initialize(project.MqConnection);
                    ViewServiceContext.Initialize(project.MqConnection);
                    break;
                case DataAccessEngineType.OPCUA:
                    ServiceContext.Initialize(project.OpcUAConnection);
                    ViewServiceContext.Initialize(project.OpcUAConnection);
                    break;
            }

            // These steps follow the switch, so they act on the contexts as initialized for this
            // project; the main and system providers get the same ReadInterval.
            ServiceContext.DataAccessClient.Connect();
            ServiceContext.DataAccessProvider.ReadInterval = project.ReadInterval;
            ServiceContext.SystemDataAccessProvider.ReadInterval = project.ReadInterval;
        }
    }
}
