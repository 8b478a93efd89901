/*
 * Reads and writes appSettings entries of the executable's configuration file through one shared
 * instance indexed by key. The getter refreshes the section before each read, so a value saved by
 * the setter is seen at once without restarting. The static helpers turn the "Language" entry into
 * a locale and then an XmlLanguage for WPF.
 */
using System.Configuration;
using System.Globalization;
using System.Windows.Markup;
using Prism.Mvvm;

namespace FasteningManager.Resources.Config
{
    /// <summary>
    /// 設定情報(app.config)取得サービスクラス
    /// </summary>
    public class ConfigService : BindableBase
    {
        /// <summary>
        /// ConfigServiceインスタンスのセット
        /// </summary>
        private static readonly ConfigService _current = new ConfigService();
        /// <summary>
        /// ConfigServiceインスタンスの取得
        /// </summary>
        public static ConfigService Current => _current;

        /// <summary>
        /// キー値指定公開プロパティ
        /// </summary>
        /// <param name="key"></param>
        /// <returns>指定キーの値を返す</returns>
        public string this[string key]
        {
            //変数idが指定された場合、idから値を返す
            get
            {
                //app.configファイルが更新を検知するメソッド
                //指定値を更新する為に必須
                ConfigurationManager.RefreshSection("appSettings");
                // A key absent from appSettings yields null here.
                return ConfigurationManager.AppSettings[key];
            }
            set
            {
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // The key must already exist in the file, because Settings[key] is null for a
                // missing key and this assignment would then throw.
                config.AppSettings.Settings[key].Value = value;
                config.Save(ConfigurationSaveMode.Modified);
            }
        }

        /// <summary>
        /// app.configのLanguage値よりロケールの値を返却するメソッド
        /// </summary>
        /// <returns>指定キーのロケールを返す</returns>
        public static string GetCurrentLocal()
        {
            // Exact, case-sensitive match: "ja" gives "ja-JP", while "JA", "vi", "zh-Hans" or a
            // missing key all fall through to "en-US".
            if (Current["Language"] == "ja")
            {
                return "ja-JP";
            }

            return "en-US";
        }

        /// <summary>
        /// app.configのLanguage値より言語の値を返却するメソッド
        /// </summary>
        public static XmlLanguage GetCurrentXmlLanguage()

        {
            // Going through CultureInfo turns the locale string into the culture's canonical name
            // before it becomes an XmlLanguage.
            return XmlLanguage.GetLanguage(new CultureInfo(GetCurrentLocal()).Name);
        }

    }

}
