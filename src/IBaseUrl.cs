namespace evneno
{
    /// <summary>
    /// Declared in the root evneno namespace, so implementers need no extra using.
    /// </summary>
    public interface IBaseUrl
    {
        string Get();

        string GetHtml(string filename);

    }
}
