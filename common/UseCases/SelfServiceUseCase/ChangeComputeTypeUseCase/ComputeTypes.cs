using System.Collections.Generic;
using System.Linq;
using WorkSpacesClient.Common.Services.Localization;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    /// <summary>
    /// The compute types a desktop can be given, by full name, with their short names and sizes.
    /// </summary>
    internal static class ComputeTypes
    {
        private static readonly (string FullName, string ShortName, int VirtualCpus, int MemoryGib)[] Offered =
        {
            ("general.small", "Small", 1, 2),
            ("general.medium", "Medium", 2, 4),
            ("general.large", "Large", 2, 8),
            ("general.xlarge", "XLarge", 4, 16),
            ("graphics.large", "Graphics", 8, 32)
        };

        /// <summary>
        /// The full names of the offered types, smallest first.
        /// </summary>
        public static List<string> FullNames => Offered.Select(t => t.FullName).ToList();

        /// <summary>
        /// The short name; an unknown type keeps its full name.
        /// </summary>
        public static string ShortName(string fullName)
        {
            var type = Offered.FirstOrDefault(t => t.FullName == fullName);
            return type.FullName == null ? fullName : type.ShortName;
        }

        /// <summary>
        /// Processors and memory in the current language; empty for an unknown type.
        /// </summary>
        public static string Description(string fullName)
        {
            var type = Offered.FirstOrDefault(t => t.FullName == fullName);
            return type.FullName == null ? string.Empty : string.Format(LocalizedStrings.COMPUTE_TYPE_DESCRIPTION, type.VirtualCpus, type.MemoryGib);
        }
    }
}
