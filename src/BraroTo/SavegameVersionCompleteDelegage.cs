namespace BraroTo {
    /// <summary>
    /// The answer to a cloud save: success when the server answered, accepted when it kept the
    /// save; otherwise data and newVersion are the newer save the server holds.
    /// </summary>
    public delegate void SavegameVersionCompleteDelegage(bool success, bool accepted, string data, int newVersion);
}
