/*
 * Fetches gateway descriptions as XML over HTTP from a fixed, ordered list of servers, trying each
 * in turn until one gives a usable answer. GetAll and Get append a query to each base address,
 * Load downloads and parses the response, and ReadGateway turns one element's child elements into
 * a Gateway. Network and XML errors are not thrown to callers; they are stored in LastError and
 * reported as a null result, which moves the loop on to the next server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using QUAREFEN.Gateway.Service.Model;

namespace QUAREFEN.Gateway.Service.DataProvider
{
  internal class GatewayProvider
  {
    public GatewayProvider()
    {
      GatewayServer = new List<string>();
      GatewayServer.Add("http://gateway-one.example/gateway");
      GatewayServer.Add("http://gateway-two.example/gateway");
      GatewayServer.Add("http://gateway.vendor.example");
    }

    /// <summary>
    /// Lookups try these base addresses from first to last.
    /// </summary>
    private List<string> GatewayServer { get; set; }

    /// <summary>
    /// Cleared at the start of GetAll and Get and overwritten by each failing server; a later
    /// server that succeeds leaves an earlier server's error in place.
    /// </summary>
    public Exception LastError { get; private set; }

    public List<Model.Gateway> GetAll()
    {
      LastError = null;

      foreach (var loadingUri in GatewayServer)
      {
        var gateways = GetGateways(loadingUri + "?action=getall");

        if (gateways != null)
          return gateways;
      }

      return null;
    }

    private List<Model.Gateway> GetGateways(string uri)
    {
      var gateways = new List<Model.Gateway>();

      try
      {
        // An empty response body leaves the document empty, so this also yields null and is
        // reported as no gateways found.
        XmlNode gatewayOverview = Load(uri).SelectSingleNode("/Configuration/Gateways");

        if (gatewayOverview == null)
        {
          LastError = new Exception("Es wurde kein Gateway gefunden");
          return null;
        }
        else
        {
          foreach (XmlNode gatewayNode in gatewayOverview)
          {
            // ReadGateway throws XmlException on an unknown child element; the catch below then
            // discards the whole list, not just that entry.
            gateways.Add(ReadGateway(gatewayNode));
          }
        }
      }
      catch (WebException exception)
      {
        LastError = exception;
        return null;
      }
      catch (XmlException exception)
      {
        LastError = exception;
        return null;
      }

      return gateways;
    }

    public Model.Gateway Get(Guid id)
    {
      LastError = null;

      foreach (var loadingUri in GatewayServer)
      {
        try
        {
          // An empty response has no DocumentElement, so ReadGateway returns null and the next
          // server is tried.
          var gateway = ReadGateway(Load(loadingUri + "?action=get2&id=" + id).DocumentElement);

          if (gateway != null)
            return gateway;
        }
        catch (WebException exception)
        {
          LastError = exception;
        }
        catch (XmlException exception)
        {
          LastError = exception;
        }
      }

      return null;
    }

    private XmlDocument Load(string uri)
    {
      var document = new XmlDocument();
      // Stops the parser from fetching external resources, such as DTDs, that the response refers
      // to.
      document.XmlResolver = null;

      using (var response = WebRequest.Create(uri).GetResponse())
      {
        using (var stream = response.GetResponseStream())
        {
          if (stream != null)
          {
            using (var reader = new StreamReader(stream))
            {
              var xml = reader.ReadToEnd();

              if (!string.IsNullOrEmpty(xml))
                document.LoadXml(xml);
            }
          }
        }
      }

      return document;
    }

    private static Model.Gateway ReadGateway(XmlNode node)
    {
      if (node == null)
        return null;

      string name = null;
      string id = null;
      string status = null;
      string message = null;
      string forwardTo = null;

      foreach (XmlNode childNode in node.ChildNodes)
      {
        switch (childNode.Name)
        {
          case "Name": name = childNode.InnerText;
            break;

          case "Id": id = childNode.InnerText;
            break;

          case "Status": status = childNode.InnerText;
            break;

          case "Message": message = childNode.InnerText;
            break;

          case "ForwardTo": forwardTo = childNode.InnerText;
            break;

          case "#comment": break;

          // One unknown element rejects the whole gateway; comments are skipped, and missing
          // elements leave their value null.
          default: throw new XmlException("Unbekanntes Element " + childNode.Name);
        }
      }

      return new Model.Gateway(name, id, status, message, forwardTo);
    }
  }
}
