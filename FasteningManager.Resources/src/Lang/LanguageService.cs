/*
 * Switches the culture used by the generated resource class and tells bound views to reread their
 * strings from the shared Resources instance. LoadCulture takes the culture name from the
 * "Language" config entry through ConfigService. ChangeCulture sets the culture and writes the
 * name back to that entry, so a later LoadCulture restores it.
 */
using System.Globalization;
using System.Resources;
using Prism.Mvvm;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.Properties;


namespace FasteningManager.Resources.Lang
{
    /// <summary>
    /// ５言語対応の言語ファイルサービスクラス
    /// </summary>
    public class LanguageService : BindableBase
    {
        /// <summary>
        /// 言語ファイルクラス
        /// </summary>
        private readonly Properties.Resources _resources = new Properties.Resources();
        /// <summary>
        /// LanguageServiceインスタンスのセット
        /// </summary>
        private static readonly LanguageService _current = new LanguageService();
        /// <summary>
        /// LanguageServiceインスタンスの取得
        /// </summary>
        public static LanguageService Current => _current;
        /// <summary>
        /// 言語ファイルクラスに対するアクセスプロパティ
        /// </summary>
        public Properties.Resources Resources => _resources;

        /// <summary>
        /// 言語ファイルクラスに対するアクセスプロパティ
        /// </summary>
        public CultureInfo Culture => Properties.Resources.Culture;

        /// <summary>
        /// 言語ファイル読込
        /// </summary>
        public void LoadCulture()
        {
            // GetCultureInfo throws if the configured name is not a known culture, or if the
            // Language key is missing and the lookup returns null.
            Properties.Resources.Culture = CultureInfo.GetCultureInfo(ConfigService.Current["Language"]);
            RaisePropertyChanged(nameof(Resources));
        }
        /// <summary>
        /// 言語ファイルを呼び出す</summary>
        /// <param name="name">言語名(ja/en/zh-Hans/zh-Hant/vi)</param>
        public void ChangeCulture(string name)
        {
            Properties.Resources.Culture = CultureInfo.GetCultureInfo(name);
            // The culture is set before the notification, so the strings that are reread come out
            // in the new language.
            RaisePropertyChanged(nameof(Resources));
            // Saved after the switch, so the in-memory change has already happened even if saving
            // throws.
            ConfigService.Current["Language"] = name;
        }
    }
}
