/*
 * Exposes init and refresh steps as delegate properties that take a GraphParameter. SetGraphKind
 * picks the GraphKind, and Cancel is declared beside them.
 */
using System;
using FasteningManager.DataModels.DTOs;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// グラフ表示データサービス
    /// </summary>
    public interface IGraphDataService
    {
        Action<GraphParameter> Init { get; }
        Action<GraphParameter, object[]> Refresh { get; }
        Action<GraphParameter> RefreshLatest { get; }

        void SetGraphKind(GraphKind kind);
        void Cancel();
    }
}
