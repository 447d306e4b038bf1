namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// void 型を返すメソッドを参照し、呼び出すために使用するメソッドを表します。
    /// </summary>
    /// <typeparam name="T1">対象メソッドが受け付ける最初のパラメータの型。</typeparam>
    /// <typeparam name="T2">対象メソッドが受け付ける 2 番目のパラメータの型。</typeparam>
    /// <typeparam name="T3">対象メソッドが受け付ける 3 番目のパラメータの型。</typeparam>
    /// <typeparam name="T4">対象メソッドが受け付ける 4 番目のパラメータの型。</typeparam>
    /// <typeparam name="T5">対象メソッドが受け付ける 5 番目のパラメータの型。</typeparam>
    /// <param name="arg1">対象メソッドが受け付ける最初のパラメータ。</param>
    /// <param name="arg2">対象メソッドが受け付ける 2 番目のパラメータ。</param>
    /// <param name="arg3">対象メソッドが受け付ける 3 番目のパラメータ。</param>
    /// <param name="arg4">対象メソッドが受け付ける 4 番目のパラメータ。</param>
    /// <param name="arg5">対象メソッドが受け付ける 5 番目のパラメータ。</param>
    internal delegate void Action<T1, T2, T3, T4, T5>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
}

namespace BranoZa.Components.DeviceSetting
{

    /// <summary>
    /// void 型を返すメソッドを参照し、呼び出すために使用するメソッドを表します。
    /// </summary>
    /// <typeparam name="T1">対象メソッドが受け付ける最初のパラメータの型。</typeparam>
    /// <typeparam name="T2">対象メソッドが受け付ける 2 番目のパラメータの型。</typeparam>
    /// <typeparam name="T3">対象メソッドが受け付ける 3 番目のパラメータの型。</typeparam>
    /// <typeparam name="T4">対象メソッドが受け付ける 4 番目のパラメータの型。</typeparam>
    /// <typeparam name="T5">対象メソッドが受け付ける 5 番目のパラメータの型。</typeparam>
    /// <typeparam name="T6">対象メソッドが受け付ける 6 番目のパラメータの型。</typeparam>
    /// <param name="arg1">対象メソッドが受け付ける最初のパラメータ。</param>
    /// <param name="arg2">対象メソッドが受け付ける 2 番目のパラメータ。</param>
    /// <param name="arg3">対象メソッドが受け付ける 3 番目のパラメータ。</param>
    /// <param name="arg4">対象メソッドが受け付ける 4 番目のパラメータ。</param>
    /// <param name="arg5">対象メソッドが受け付ける 5 番目のパラメータ。</param>
    /// <param name="arg6">対象メソッドが受け付ける 6 番目のパラメータ。</param>
    internal delegate void Action<T1, T2, T3, T4, T5, T6>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6);
}
