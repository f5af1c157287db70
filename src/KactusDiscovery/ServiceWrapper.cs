using System.ServiceModel;
namespace KactusDiscovery
{
    /// <summary>
    /// Abre el canal WCF del contrato T en net.tcp://valueA:valueB/ y el nombre del contrato sin su "I" inicial
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            string vDireccion = "net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name.Substring(1);
            Channel = new ChannelFactory<T>(new NetTcpBinding(), new EndpointAddress(vDireccion)).CreateChannel();
        }
    }
}
