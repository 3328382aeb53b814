/*
 * The host's part, and no more: it creates the plug-in for an account with a menu stand-in, shows
 * the plug-in's window with its name in the title, starts it, and stops it when the window closes.
 */
using System;
using System.Dynamic;
using System.Windows.Forms;
using Obsalin;

namespace Example
{
    /// <summary>
    /// Stand-in for the host's menu window: the plug-in calls it through dynamic with a method name
    /// of its own, passing the account and its count of results; the count is shown in the title.
    /// </summary>
    public class FrmMenu : DynamicObject
    {
        public Form Window { get; set; }
        public string Title { get; set; } = "";
        public string Count { get; private set; }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            Count = args[1]?.ToString();
            if (Window != null)
                Window.Text = $"{Title} [{Count}]";
            result = null;
            return true;
        }
    }

    public static class Program
    {
        public static AppPlugin CreatePlugin(FrmMenu menu)
        {
            var plugin = new AppPlugin(new Account { Id = "1", Code = "demo" }, menu);
            menu.Window = plugin.PluginForm();
            menu.Title = menu.Window.Text = plugin.Name();
            return plugin;
        }

        [STAThread]
        public static void Main()
        {
            var plugin = CreatePlugin(new FrmMenu());
            plugin.PluginForm().Shown += async (s, e) => await plugin.Start();
            plugin.PluginForm().FormClosed += (s, e) => plugin.Stop();
            Application.Run(plugin.PluginForm());
        }
    }
}
