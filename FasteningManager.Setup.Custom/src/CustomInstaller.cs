/*
 * Runs custom installer steps for the application, with each action reading the Dir, ExtendedFiles
 * and CertFile context parameters. Install copies native extension files from
 * runtimes\win-x64\native up into the install directory, adds a certificate to the local machine
 * Root store, and sets an AppCompatFlags Layers value of "~ DPIUNAWARE" named by the full exe
 * path. Commit sets the Language appSetting of the config file from the OS culture. Uninstall
 * removes the copied files, the certificate and the registry value, then runs the base uninstall
 * and shows the folder left behind. Any error is shown in a message box and rethrown, so the
 * installer sees the failure.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace FasteningManager.Setup.Custom
{
    /// <summary>
    /// インストーラークラス
    /// </summary>
    [RunInstaller(true)]
    public class CustomInstaller : Installer
    {
        /// <summary>
        /// インストール
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            try
            {
                // インストールするバージョンのディレクトリを取得する
                string dir = Path.GetFullPath(this.Context.Parameters["Dir"]);

                // 拡張ファイル（ネイティブ）をコピーする
                string strFiles = this.Context.Parameters["ExtendedFiles"];
                // Names are comma separated and empty entries are dropped, so "a.dll,,b.dll,"
                // gives two files; each is copied from the native subfolder to the same name
                // directly under dir.
                foreach (string file in strFiles.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string srcFile = Path.Combine(dir, "runtimes\\win-x64\\native", file);
                    string dstFile = Path.Combine(dir, file);
                    // Overwrite is true, so installing over an earlier copy replaces it instead of
                    // throwing.
                    File.Copy(srcFile, dstFile, true);
                }

                // 証明書をインストールする
                string certFile = this.Context.Parameters["CertFile"];
                X509Certificate2 cert = new X509Certificate2(Path.Combine(dir, certFile));
                using (X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
                {
                    // Writing to the LocalMachine Root store needs ReadWrite access and
                    // administrator rights.
                    store.Open(OpenFlags.ReadWrite);
                    store.Add(cert);
                }

                // EXEの互換性設定（DPIを無効）にする
                Registry.SetValue(
                    @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers",
                    Path.Combine(dir, "FasteningManager.exe") ?? "",
                    "~ DPIUNAWARE",
                    RegistryValueKind.String);        
            }
            catch(Exception ex)
            {
                // Rethrowing with throw keeps the original stack trace and makes the installer
                // treat Install as failed.
                this.ShowMessage(ex.ToString(), MessageBoxIcon.Error);
                throw;
            }
        }

        /// <summary>
        /// コミット
        /// </summary>
        /// <param name="savedState"></param>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            try
            {
                // インストールするバージョンのディレクトリを取得する
                string dir = Path.GetFullPath(this.Context.Parameters["Dir"]);

                // 言語設定のOSと合わせる
                string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

                // configファイルの中身を編集する
                string configPath = Path.Combine(dir, "FasteningManager.dll.config");

                XmlDocument xml = new XmlDocument();
                xml.Load(configPath);

                XmlNode rootNode = xml.SelectSingleNode("configuration/appSettings");
                XmlNodeList nodeList = rootNode.SelectNodes("add");
                foreach (XmlNode node in nodeList)
                {
                    // An add element without a key or value attribute makes this throw, and the
                    // catch then fails the commit.
                    if (node.Attributes["key"].Value.Equals("Language"))
                    {
                        // 言語設定をOS側のものにセット
                        node.Attributes["value"].Value = culture.Equals("ja") ? "ja" : "en";
                        // Only the first Language entry is changed; later entries with the same
                        // key stay as they are.
                        break;
                    }
                }

                // The file is saved even when no Language entry was found, in which case its
                // content is unchanged.
                xml.Save(configPath);
            }
            catch (Exception ex)
            {
                this.ShowMessage(ex.ToString(), MessageBoxIcon.Error);
                throw;
            }
        }

        /// <summary>
        /// ロールバック
        /// </summary>
        /// <param name="savedState"></param>
        public override void Rollback(IDictionary savedState)
        {
            // Only the base rollback runs; the files, certificate and registry value added by
            // Install are not removed here.
            base.Rollback(savedState);
        }

        /// <summary>
        /// アンインストール
        /// </summary>
        /// <param name="savedState"></param>
        public override void Uninstall(IDictionary savedState)
        {
            // These reads are outside the try, so a missing Dir parameter throws without showing a
            // message box.
            string dir = Path.GetFullPath(this.Context.Parameters["Dir"]);
            string certFile = this.Context.Parameters["CertFile"];
            string strFiles = this.Context.Parameters["ExtendedFiles"];
            try
            {
                // 拡張ファイル（ネイティブ）を削除する
                foreach (string file in strFiles.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // File.Delete does not throw for a file that is already gone; only the copies
                    // in dir are removed, not the files under runtimes.
                    File.Delete(Path.Combine(dir, file));
                }

                // 証明書を削除する
                X509Certificate2 cert = new X509Certificate2(Path.Combine(dir, certFile));
                using (X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
                {
                    store.Open(OpenFlags.ReadWrite);
                    store.Remove(cert);
                }

                // EXEの互換性設定（DPIを無効）を削除する
                var regKey = Registry.LocalMachine.OpenSubKey(
                    @"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);
                // Passing false means a missing value is ignored, but a missing Layers key leaves
                // regKey null and throws.
                regKey.DeleteValue(Path.Combine(dir, "FasteningManager.exe") ?? "", false);

                // アンインストールを実行する
                base.Uninstall(savedState);

                // 言語毎のメッセージを表示する
                string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

                string message = string.Empty;
                if (culture == "ja")
                {
                    message = "完全削除する場合は次のフォルダを削除してください。" + Environment.NewLine;
                    message += dir;
                }
                else
                {
                    message = "To completely delete the data, please delete the folder below." + Environment.NewLine;
                    message += dir;
                }

                // The message names dir because data left in that folder is not removed by
                // uninstalling.
                ShowMessage(message, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                this.ShowMessage(ex.ToString(), MessageBoxIcon.Error);
                throw;
            }
        }

        /// <summary>
        /// メッセージ表示
        /// </summary>
        /// <param name="message"></param>
        private void ShowMessage(string message, MessageBoxIcon icon = MessageBoxIcon.Information)
        {
            // DefaultDesktopOnly lets the box show on the default desktop while the installer is
            // running; the caption is left empty.
            MessageBox.Show(message, "", MessageBoxButtons.OK, icon,
                MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }
    }

}
