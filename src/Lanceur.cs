using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Lanceur minimal RENSAFEN.
/// Pose RustDesk de façon autonome dans %LOCALAPPDATA%\AssistanceRENSAFEN :
///   - rustdesk.exe (intégré en ressource, sans installation ni admin)
///   - fichier de configuration pré-rempli : serveur RENSAFEN + clé publique
/// Le technicien n'a rien à saisir : il reçoit Lanceur.exe, le double-clique,
/// et la fenêtre RustDesk s'ouvre déjà connectée au serveur RENSAFEN.
/// </summary>
static class Lanceur {
    [STAThread]
    static void Main() {
        try {
            string appDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AssistanceRENSAFEN");
            Directory.CreateDirectory(appDir);
            string exe = Path.Combine(appDir, "rustdesk.exe");

            // Ferme une instance RustDesk déjà lancée (sinon le fichier est verrouillé)
            foreach (Process p in Process.GetProcessesByName("rustdesk")) {
                // A process that already exited or cannot be killed is skipped. The wait, up to 3
                // s, lets the file lock clear before any overwrite.
                try { p.Kill(); p.WaitForExit(3000); } catch { }
            }

            Assembly asm = Assembly.GetExecutingAssembly();
            using (Stream s = asm.GetManifestResourceStream("rustdesk.exe")) {
                // The copy is rewritten only when it is missing or its size differs from the
                // embedded resource, so a same-size copy is kept. A missing resource makes s null
                // and fails here.
                if (!File.Exists(exe) || new FileInfo(exe).Length != s.Length) {
                    using (FileStream f = File.Create(exe)) s.CopyTo(f);
                }
            }

            string cfgDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RustDesk", "config");
            Directory.CreateDirectory(cfgDir);
            string config = "rendezvous_server = '203.0.113.10:21116'\r\n"
                          + "nat_type = 1\r\n"
                          + "serial = 0\r\n"
                          + "\r\n"
                          + "[options]\r\n"
                          + "custom-rendezvous-server = '203.0.113.10'\r\n"
                          + "relay-server = '203.0.113.10'\r\n"
                          + "key = '<SERVER_PUBLIC_KEY>'\r\n";
            // This overwrites any existing settings on every run. It writes no byte-order mark, so
            // the file opens directly on its first key.
            File.WriteAllText(Path.Combine(cfgDir, "RustDesk2.toml"), config, new UTF8Encoding(false));

            ProcessStartInfo psi = new ProcessStartInfo(exe);
            psi.WorkingDirectory = appDir;
            psi.UseShellExecute = true;
            // The launcher does not wait for the client and exits right away.
            Process.Start(psi);
        } catch (Exception ex) {
            MessageBox.Show("Impossible de démarrer l'assistance RENSAFEN.\n\n" + ex.Message + "\n\nContactez votre technicien RENSAFEN.", "Assistance RENSAFEN", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
