using System;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.Windows;
using Rentadex.BelriTia.AutoCad;
using Xunit;

// AutoCAD's application, ribbon and the core's entries are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rentadex.BelriTia.Tests
{
    // Drives AutoCadPluginNet as AutoCAD does, on the stand-ins for AutoCAD and the BelriTia core.
    public class AutoCadPluginTests : IDisposable
    {
        private AutoCadPluginNet plugin = new AutoCadPluginNet();
        private StringWriter output = new StringWriter();
        private TextWriter console = Console.Out;
        private string uiFile = Path.GetTempFileName();
        private int styleChanges = 0;

        public AutoCadPluginTests()
        {
            File.WriteAllLines(uiFile, new string[]
            {
                "Ribbon||BelriTia|BelriTia|BelriTia tools|||||0",
                "Ribbon|BelriTia|Draw|Draw|Drawing|||||0",
                "Ribbon|Draw|Wall|Wall|Draws a wall|wall16.png|wall32.png|BT_WALL|1|1",
                "Ribbon|Draw|Door|Door|Puts a door|||BT_DOOR|2|0",
                "Menu||BelriTia|BelriTia|BelriTia tools|||||0",
                "Menu|BelriTia|Settings|Settings|Settings|||||0",
                "Menu|Settings|Units|Units|Sets the units|||BT_UNITS|3|0",
            });
            Environment.SetEnvironmentVariable("BELRITIA_UI", uiFile);
            ComponentManager.ApplicationMenu = new ApplicationMenu();
            ComponentManager.Ribbon = new RibbonControl();
            Console.SetOut(output);
        }

        public void Dispose()
        {
            plugin.Terminate();
            Console.SetOut(console);
            File.Delete(uiFile);
        }

        private static RibbonButton Button(int panel, int item)
        {
            return (RibbonButton) ComponentManager.Ribbon.Tabs[0].Panels[panel].Source.Items[item];
        }

        private static ApplicationMenuItem MenuItem()
        {
            return (ApplicationMenuItem) ComponentManager.ApplicationMenu.Items[0];
        }

        private static bool Click(RibbonButton button)
        {
            bool canExecute = button.CommandHandler.CanExecute(button.CommandParameter);
            button.CommandHandler.Execute(button.CommandParameter);
            return canExecute;
        }

        private void OnVisualStyleChanged(string style)
        {
            styleChanges++;
        }

        [Fact]
        public void LoadingShowsTheCoreEntriesAsATabAndAMenuItem()
        {
            plugin.Initialize();

            RibbonTab tab = Assert.Single(ComponentManager.Ribbon.Tabs);
            Assert.Equal("CNS_BELRITIA", tab.Id);
            Assert.Equal("BelriTia", tab.Title);
            RibbonPanel panel = Assert.Single(tab.Panels);
            Assert.Equal("Draw", panel.Source.Title);
            Assert.Equal(3, panel.Source.Items.Count);
            Assert.Equal("Wall", Button(0, 0).Text);
            Assert.Equal("Draws a wall", Button(0, 0).Description);
            Assert.IsType<RibbonSeparator>(panel.Source.Items[1]);
            Assert.Equal("Door", Button(0, 2).Text);

            Assert.Equal("CNS_BELRITIA", MenuItem().Id);
            ApplicationMenuItem settings = (ApplicationMenuItem) Assert.Single(MenuItem().Items);
            Assert.Equal("Settings", settings.Text);
            Assert.Equal("Units", Assert.Single(settings.Items).Text);
        }

        [Fact]
        public void ClickingAnItemRunsItsCommandInTheCore()
        {
            plugin.Initialize();
            ApplicationMenuItem units = (ApplicationMenuItem) ((ApplicationMenuItem) MenuItem().Items[0]).Items[0];

            Assert.True(Click(Button(0, 2)));
            Assert.True(Click(units));
            Assert.False(Click(MenuItem()));
            RibbonButton unknown = new RibbonButton();
            unknown.Text = "Unknown";
            unknown.CommandHandler = plugin.CommandHandler;
            unknown.CommandParameter = unknown;
            Assert.False(Click(unknown));
            Assert.Equal("BelriTia command 2: BT_DOOR\nBelriTia command 3: BT_UNITS\n", output.ToString());
        }

        [Fact]
        public void TheTabAppearsOnceWhenTheRibbonIsMadeLater()
        {
            ComponentManager.Ribbon = null;
            plugin.Initialize();
            RibbonControl ribbon = new RibbonControl();

            ComponentManager.Ribbon = ribbon;
            ComponentManager.Ribbon = ribbon;

            Assert.Equal("CNS_BELRITIA", Assert.Single(ribbon.Tabs).Id);
        }

        [Fact]
        public void AColourThemeChangeRebuildsTheTab()
        {
            plugin.Initialize();
            RibbonTab tab = ComponentManager.Ribbon.Tabs[0];

            Application.SetSystemVariable("OSMODE", 3);
            Assert.Same(tab, Assert.Single(ComponentManager.Ribbon.Tabs));

            Application.SetSystemVariable("COLORTHEME", 1);
            Assert.NotSame(tab, Assert.Single(ComponentManager.Ribbon.Tabs));
            Assert.True(Click(Button(0, 0)));
            Assert.Equal("BelriTia command 1: BT_WALL\n", output.ToString());
        }

        [Fact]
        public void QuittingOrDisposingTakesItAllDown()
        {
            plugin.Initialize();
            Application.Quit();

            Assert.Empty(ComponentManager.Ribbon.Tabs);
            Assert.Empty(ComponentManager.ApplicationMenu.Items);
            Assert.False(plugin.CanExecuteCommand(1));
            VisualStyleChangedEventHandlerNet handler = new VisualStyleChangedEventHandlerNet(OnVisualStyleChanged);
            AppEventsNet.VisualStyleChanged += handler;
            Application.SetSystemVariable("COLORTHEME", 0);
            AppEventsNet.VisualStyleChanged -= handler;
            Assert.Equal(0, styleChanges);

            plugin.Initialize();
            plugin.Dispose();
            Assert.Empty(ComponentManager.Ribbon.Tabs);
            Assert.Empty(ComponentManager.ApplicationMenu.Items);
        }

        [Fact]
        public void ThePublicCommandsReachTheCore()
        {
            plugin.Initialize();

            Assert.True(plugin.CanExecuteCommand(3));
            Assert.False(plugin.CanExecuteCommand(9));
            plugin.ExecuteCommand(3);
            Assert.Equal("BelriTia command 3: BT_UNITS\n", output.ToString());
        }

        [Fact]
        public void WithoutAUIFileNothingIsShown()
        {
            Environment.SetEnvironmentVariable("BELRITIA_UI", null);
            plugin.Initialize();
            ComponentManager.Ribbon = ComponentManager.Ribbon;

            Assert.False(plugin.Initialized);
            Assert.Empty(ComponentManager.Ribbon.Tabs);
            Assert.Empty(ComponentManager.ApplicationMenu.Items);
        }
    }
}
