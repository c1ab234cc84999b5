/*
 * Wraps GatewayProvider so that callers always get a gateway or a list. When every server fails, a
 * single placeholder "Failure" gateway carrying a support message stands in.
 */
using System;
using System.Collections.Generic;
using QUAREFEN.Gateway.Service.DataProvider;
using QUAREFEN.Gateway.Service.Model;

namespace QUAREFEN.Gateway.Service
{
  public class GatewayService
  {
    private List<Model.Gateway> gateways;

    public List<Model.Gateway> GetAll()
    {
      // The first result is cached, including the failure list, so later calls never query the
      // servers again.
      if (gateways == null)
      {
        var provider = new GatewayProvider();
        gateways = provider.GetAll();

        if (gateways == null)
          gateways = GetFailureGateways();
      }

      return gateways;
    }

    public Model.Gateway Get(Guid id)
    {
      // Not cached: each call queries the servers afresh.
      var provider = new GatewayProvider();
      var gateway = provider.Get(id);

      return gateway ?? GetFailureGateway();
    }

    private List<Model.Gateway> GetFailureGateways()
    {
      return new List<Model.Gateway>() { GetFailureGateway() };
    }

    private Model.Gateway GetFailureGateway()
    {
      return new Model.Gateway("Failure", "failure", "Failure", "Ihr Funkspiel ist auf dem Gateway nicht mehr verfügbar.\n\nBitte kontaktieren Sie umgehend den Support (support@vendor.example)", "net.tcp://unknownHost/");
    }
  }
}
