/*
 * A two-valued enum in the menu use case: False and True.
 */
namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    public enum EnhancedBool
    {
        False,
        True
    }
}
