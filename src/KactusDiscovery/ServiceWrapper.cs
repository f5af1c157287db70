using System.ServiceModel;
namespace KactusDiscovery
{
    /// <summary>
    /// Abre el canal WCF del contrato T en net.tcp://pStServidor:pStPuerto/ y el nombre del contrato sin su "I" inicial
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string pStServidor, string pStPuerto)
        {
            string vDireccion = "net.tcp://" + pStServidor + ":" + pStPuerto + "/" + typeof(T).Name.Substring(1);
            Channel = new ChannelFactory<T>(new NetTcpBinding(), new EndpointAddress(vDireccion)).CreateChannel();
        }
    }
}
