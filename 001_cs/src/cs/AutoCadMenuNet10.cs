namespace Rentadex.BelriTia.AutoCad
{
    using Autodesk.Windows;
    using Rentadex.BelriTia.Common;
    using System.ComponentModel;

    public partial class AutoCadMenuNet10 : IAutoCadUserInterfaceNet
    {
        private static string MENU_ID = "CNS_BELRITIA";
        private ApplicationMenu menu;
        private PropertyChangedEventHandler propertyChangedEventHandler;
        private IAutoCadInterfaceNet plugin;
        private bool initialized = false;
    }
}
