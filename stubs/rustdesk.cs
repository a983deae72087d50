using System;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// Stand-in for the RustDesk client, which cannot be had here. It reads the settings where the
/// client reads them and shows them in a window titled RustDesk. It connects nowhere.
/// </summary>
static class RustDesk {
    [STAThread]
    static void Main() {
        string cfg = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RustDesk", "config", "RustDesk2.toml");
        TextBox t = new TextBox();
        t.Multiline = true;
        t.ReadOnly = true;
        t.Dock = DockStyle.Fill;
        t.Text = File.ReadAllText(cfg);
        Form f = new Form();
        f.Text = "RustDesk";
        f.Controls.Add(t);
        Application.Run(f);
    }
}
