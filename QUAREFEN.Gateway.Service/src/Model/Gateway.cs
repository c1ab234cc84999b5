/*
 * Plain data holder for one gateway as read from the servers' XML, with every value kept as a
 * string.
 */
namespace QUAREFEN.Gateway.Service.Model
{
  public class Gateway
  {
    public Gateway() : this("New Gateway", "new", "Not set", string.Empty, "net.tcp://localhost/")
    {
    }

    public Gateway(string name, string id, string status, string message, string forwardTo)
    {
      Name = name;
      Id = id;
      Status = status;
      Message = message;
      ForwardTo = forwardTo;
    }

    public string Name { get; set; }

    public string Id { get; set; }

    public string Status { get; set; }

    public bool IsOnline
    {
      // Exact, case-sensitive match; any other status, including null, counts as offline.
      get { return Status == "Online"; }
    }

    public string Message { get; set; }

    public string ForwardTo { get; set; }
  }
}
