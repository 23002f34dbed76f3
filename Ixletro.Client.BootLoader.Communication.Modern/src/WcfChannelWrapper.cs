using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;

namespace Ixletro.Client.BootLoader.Communication.Modern
{
    public class WcfChannelWrapper : IWcfChannelWrapper
    {
        private const string BaseUrl = @"net.pipe://localhost";

        public IDisposable CreateHost(Type serviceType, Type contractType, string basePath, string objectName)
        {
            var absoluteListeningUrl = GetListeningUrl(basePath);
            var serviceHost = new ServiceHost(serviceType, new Uri(absoluteListeningUrl));
            // The relative endpoint address is resolved against the base URI; GetServiceUrl builds
            // the same full address on the client side.
            serviceHost.AddServiceEndpoint(contractType,
                new NetNamedPipeBinding(), objectName);
            serviceHost.Open();

            return new WcfDisposable(serviceHost);
        }

        private string GetListeningUrl(string basePath)
        {
            return $@"{BaseUrl}/{basePath}";
        }

        private string GetServiceUrl(string basePath, string objectName)
        {
            return $@"{GetListeningUrl(basePath)}/{objectName}";
        }

        public TService CreateClient<TService>(string basePath, string objectName)
        {
            var netNamedPipeBinding = new NetNamedPipeBinding();
            var serviceUrl = GetServiceUrl(basePath, objectName);
            var customEndpointAddress = new EndpointAddress(serviceUrl);
            var factory = new ChannelFactory<TService>(netNamedPipeBinding, customEndpointAddress);
            factory.Open();
            return factory.CreateChannel();
        }
    }
}
