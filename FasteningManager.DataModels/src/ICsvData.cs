namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// CSV出力対象のデータ（CsvMapping属性を持つ行）
    /// </summary>
    public interface ICsvData
    {
    }
}
