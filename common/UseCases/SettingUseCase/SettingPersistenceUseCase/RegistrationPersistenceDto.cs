namespace WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase
{
    /// <summary>
    /// A saved registration code, with the description the user gave it and the region the
    /// registration service answered.
    /// </summary>
    public class RegistrationPersistenceDto
    {
        public string RegistrationCode { get; set; }

        public string CustomDescription { get; set; }

        public string RegionName { get; set; }

        /// <summary>
        /// The text shown for the entry: its description when it has one, else the code.
        /// </summary>
        public string CustomRegistrationData()
        {
            return string.IsNullOrWhiteSpace(CustomDescription) ? RegistrationCode : CustomDescription;
        }
    }
}
