/*
 * Maps the exact names "Menu" and "Ribbon" to their front ends; any other name, including one
 * cased differently, yields null.
 */
namespace Rentadex.BelriTia.AutoCad
{
    public static class AutoCadUserInterfaceFactory
    {
        public static IAutoCadUserInterfaceNet CreateUserInterface(string uiType)
        {
            if (uiType == "Menu")
            {
                return new AutoCadMenuNet10();
            }
            else if (uiType == "Ribbon")
            {
                return new AutoCadRibbonNet10();
            }

            return null;
        }
    }
}
