namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// A registration code and what the registration service answered for it.
    /// </summary>
    public class Registration
    {
        public string Code { get; set; }

        public Region Region { get; set; }
    }
}
