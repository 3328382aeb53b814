/*
 * Stand-in for the Sunny.UI control library, which is not served here: each UI* control the forms
 * declare is the plain WinForms control it stands for, with the few helpers the plug-in calls.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Sunny.UI
{
    public enum UIStyle { Blue, Orange }

    public class UISplitContainer : SplitContainer { }
    public class UITabControl : TabControl { }
    public class UIButton : Button { }
    public class UISymbolButton : Button { }
    public class UICheckBox : CheckBox { }
    public class UILabel : Label { }
    public class UITextBox : TextBox { }
    public class UIComboBox : ComboBox { public UIComboBox() { DropDownStyle = ComboBoxStyle.DropDownList; } }
    public class UIProcessBar : ProgressBar { }
    /// <summary>Shows the countdown the form writes into its text.</summary>
    public class UIProgressIndicator : Label { }
    public class UIContextMenuStrip : ContextMenuStrip { }
    /// <summary>A combo of checkable tree nodes, shown as the tree itself.</summary>
    public class UIComboTreeView : TreeView { public UIComboTreeView() { CheckBoxes = true; } }

    public class UIForm : Form
    {
        public void Render() => Refresh();

        public bool ShowAskDialog(string title, string text, UIStyle style = UIStyle.Blue, bool showMask = false)
            => UIMessageDialog.Show(this, title, text, MessageBoxButtons.YesNo) == DialogResult.Yes;

        public void ShowWarningDialog(string text, bool showMask = false) => UIMessageDialog.Show(this, "Warning", text, MessageBoxButtons.OK);

        public void ShowSuccessDialog(string text, bool showMask = false) => UIMessageDialog.Show(this, "Success", text, MessageBoxButtons.OK);
    }

    /// <summary>An edit dialog with OK and Cancel; IsOK tells which closed it.</summary>
    public class UIEditForm : UIForm
    {
        protected readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        protected readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
        public bool IsOK => DialogResult == DialogResult.OK;

        public UIEditForm()
        {
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(btnOK);
            buttons.Controls.Add(btnCancel);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
        }
    }

    public static class BaseConfig<T> where T : new()
    {
        public static T Current { get; } = new T();
    }

    /// <summary>The message dialogs: a small modal window with the text and its buttons.</summary>
    public static class UIMessageDialog
    {
        public static DialogResult Show(Form owner, string title, string text, MessageBoxButtons buttons)
        {
            using (var dialog = new Form { Text = title, Width = 420, Height = 180, StartPosition = FormStartPosition.CenterScreen })
            {
                dialog.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(12) });
                var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                var results = buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.No, DialogResult.Yes } : new[] { DialogResult.OK };
                panel.Controls.AddRange(results.Select(r => (Control)new Button { Text = r.ToString(), DialogResult = r }).ToArray());
                dialog.Controls.Add(panel);
                return dialog.ShowDialog(owner != null && owner.Visible ? owner : null);
            }
        }
    }

    public static class ControlEx
    {
        public static void ShowContextMenuStrip(this Control control, ContextMenuStrip menu, int x, int y) => menu.Show(control, new Point(x, y));
    }

    public static class StringEx
    {
        /// <summary>The text before the first separator, or all of it when there is none.</summary>
        public static string SplitFirst(this string text, string separator, bool ignoreCase = false)
        {
            int index = text.IndexOf(separator, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
            return index < 0 ? text : text.Substring(0, index);
        }

        /// <summary>The text after the last separator, or all of it when there is none.</summary>
        public static string SplitLast(this string text, string separator, bool ignoreCase = false)
        {
            int index = text.LastIndexOf(separator, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
            return index < 0 ? text : text.Substring(index + separator.Length);
        }
    }

    public static class CollectionsEx
    {
        public static T Last<T>(T[] items) => items.Length == 0 ? default(T) : items[items.Length - 1];
    }
}
