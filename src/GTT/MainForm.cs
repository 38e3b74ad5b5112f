/*
 * Builds the main window by MEF composition. It scans the program's folder for assemblies named
 * GTT*.dll and exports the window itself as IGTTGui, then fills Buttons and Tabs. Buttons become
 * toolbar entries sorted by PreferedPlace. Each tab's control goes on its own page, sorted by
 * Order. The tab object is kept in the page's Tag, which is how GetTab finds a page by the tab's
 * type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Forms;
using GTTInterfaces;

namespace GTT
{
    public class MainForm : Form, IGTTGui
    {
        [ImportMany]
        public IEnumerable<IGTTToolbarButton> Buttons;

        [ImportMany]
        public IEnumerable<IGTTProjectTab> Tabs;

        internal CompositionContainer Composition;
        internal ToolStrip Toolbar = new ToolStrip();
        TabControl Pages = new TabControl { Dock = DockStyle.Fill };

        public MainForm()
        {
            Text = "GTT";
            Width = 1000;
            Height = 650;
            Composition = new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "GTT*.dll"));
            // The window is exported before ComposeParts, so any part in this composition that
            // imports IGTTGui can be satisfied.
            Composition.ComposeExportedValue<IGTTGui>(this);
            Composition.ComposeParts(this);

            foreach (IGTTToolbarButton button in Buttons.OrderBy(candidate => candidate.PreferedPlace))
            {
                // The lambda captures the foreach variable, which C# gives a fresh copy per
                // iteration, so each toolbar entry activates its own part.
                Toolbar.Items.Add(new ToolStripButton(null, button.Icon.ToBitmap(), (s, e) => button.Activate()) { ToolTipText = button.ToolTip });
            }
            foreach (IGTTProjectTab tab in Tabs.OrderBy(candidate => candidate.Order))
            {
                UserControl control = tab.Initialize();
                control.Dock = DockStyle.Fill;
                TabPage page = new TabPage(tab.Title) { Tag = tab };
                page.Controls.Add(control);
                Pages.TabPages.Add(page);
            }
            // Pages is added before Toolbar, so the toolbar is laid out first and keeps the top
            // strip while Pages fills the rest.
            Controls.Add(Pages);
            Controls.Add(Toolbar);
        }

        public TabPage GetCurrentTab()
        {
            return Pages.SelectedTab;
        }

        public TabPage GetTab(Type TargetType)
        {
            // Compares the exact runtime type of each page's tab, so a subclass of TargetType does
            // not match; gives null when no page matches.
            return Pages.TabPages.Cast<TabPage>().FirstOrDefault(page => page.Tag.GetType() == TargetType);
        }
    }
}
