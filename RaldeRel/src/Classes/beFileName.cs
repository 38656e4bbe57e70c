namespace RaldeRel.Classes
{
    /// <summary>
    /// The PDF file-name pattern stored for one form; FormID is the Value of that form.
    /// </summary>
    public class beFileName
    {
        public int ID { get; set; }
        public string FormID { get; set; }
        public string FileName { get; set; }
    }
}
