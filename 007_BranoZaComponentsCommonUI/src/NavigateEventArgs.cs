/*
 * Carries a NavigateEvent value that names a browser control operation as event data. The
 * constructor fixes the value, and the protected setter lets only derived classes change it.
 */
using System;

namespace BranoZa.Components.CommonUI;

/// ================================================================================
/// <summary>
/// Webブラウザコントロールの操作イベントのデータを提供します。
/// </summary>
/// ================================================================================
public class NavigateEventArgs : EventArgs
{
    /// ----------------------------------------------------------------
    /// <summary>
    /// Webブラウザコントロールの操作を表す列挙子を取得します。
    /// </summary>
    /// ----------------------------------------------------------------
    public NavigateEvent Event { get; protected set; }

    /// ================================================================================
    /// <summary>
    /// NavigateEventArgs クラスのインスタンスを生成します。
    /// </summary>
    /// <param name="naviEvent">Webブラウザコントロールの操作を表す列挙子。</param>
    /// ================================================================================
    public NavigateEventArgs(NavigateEvent naviEvent)
    {
        Event = naviEvent;
    }
}
