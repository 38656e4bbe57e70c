namespace RaldeRel.Classes
{
    /// <summary>
    /// One entry of a combo box: the text shown and the value behind it.
    /// </summary>
    public class BasicEntity
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
