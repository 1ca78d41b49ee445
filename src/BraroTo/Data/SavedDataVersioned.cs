namespace BraroTo.Data
{
    /// <summary>
    /// One account's cloud save: the progress as JSON and the version it was loaded at, which the
    /// server checks before it keeps a new save.
    /// </summary>
    public class SavedDataVersioned
    {
        public string id { get; set; }
        public string data { get; set; }
        public int version { get; set; }
    }
}
