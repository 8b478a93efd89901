/*
 * Page-by-page view of rows of type T: PageData holds the current page, Refresh takes a page
 * number, and TotalPage and FilterCount report sizes.
 */
using System.Collections.ObjectModel;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// ページ単位でデータを表示するサービス
    /// </summary>
    /// <typeparam name="T">表示行の型</typeparam>
    public interface IPagingDataService<T>
    {
        int LimitParPage { get; set; }
        int TotalPage { get; }
        int FilterCount { get; }
        ObservableCollection<T> PageData { get; }

        void Refresh(int page);
        void Change();
    }
}
