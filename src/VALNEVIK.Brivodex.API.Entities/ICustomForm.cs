namespace VALNEVIK.Brivodex.API.Entities
{
    /// <summary>
    /// A custom form kept by the host program: its layout file as bytes.
    /// </summary>
    public interface ICustomForm
    {
        byte[] FormData { get; }
    }
}
