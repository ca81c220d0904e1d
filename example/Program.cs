/*
 * Example: a window that discards maximize requests and counts them in its title. Its Maximize
 * button asks through ShowWindow.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DiscardMaximize
{
    public static class Program
    {
        private const int SW_MAXIMIZE = 3;

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [STAThread]
        public static void Main()
        {
            Form form = new Form();
            int discarded = 0;
            MaximizeHandler handler = new MaximizeHandler(form.Handle.ToInt32());
            handler.MaximizeClicked += (sender, e) => form.Text = "Maximize discarded: " + ++discarded;

            Button button = new Button();
            button.Text = "Maximize";
            button.Dock = DockStyle.Top;
            button.Click += (sender, e) => ShowWindow(form.Handle, SW_MAXIMIZE);
            form.Controls.Add(button);

            Application.Run(form);
            // The hook lives as long as the handler.
            GC.KeepAlive(handler);
        }
    }
}
