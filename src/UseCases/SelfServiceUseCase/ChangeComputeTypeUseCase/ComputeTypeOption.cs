namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    /// <summary>
    /// A compute type offered in the dialog: shown by its short name, sent by its full name.
    /// </summary>
    public class ComputeTypeOption
    {
        private readonly string _computeType;

        public ComputeTypeOption(string computeType, string display, string description, bool isCurrentType)
        {
            _computeType = computeType;
            Display = display;
            Description = description;
            IsCurrentType = isCurrentType;
        }

        public string Display { get; }

        public string Description { get; }

        public bool IsCurrentType { get; }

        public override string ToString() => _computeType;
    }
}
