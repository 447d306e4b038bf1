/*
 * Debug helpers that time a method by storing a Stopwatch timestamp on entry and reading it back
 * on exit, keyed by the calling method's full name. Every public method is marked Conditional on
 * TRACEPOINT, so calls to them, including their argument evaluation, are compiled away in builds
 * without that symbol.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace BranoZa.Components.Core {
    /// <summary>メソッド処理時間測定のためのTracePointを出力するクラス</summary>
	internal static class TracePoint {
		/// <summary>TracePointを気軽に設置したいのでそのためだけのメソッド</summary>
		/// <param name="message">出力メッセージ</param>
		[Conditional("TRACEPOINT")]
		public static void Trace(string message) {
			// Goes through System.Diagnostics.Trace, so output reaches whatever trace listeners
			// are configured.
			System.Diagnostics.Trace.WriteLine(message);
		}

		/// <summary>TracePointを気軽に設置したいのでそのためだけのメソッド</summary>
		/// <param name="format">フォーマット文字列</param>
		/// <param name="args">書式引数</param>
		[Conditional("TRACEPOINT")]
		public static void Trace(string format, params object[] args) {
			string.Format(format, args);
		}

		/// <summary>メソッドに入ったことを表すTracePointを出力する（このメソッドを呼んだメソッドのこと）</summary>
		[Conditional("TRACEPOINT")]
		public static void EnterMethod() {
			// Frame 1 skips this method and captures its caller, which is the method being timed.
			StackTrace st = new StackTrace(new StackFrame(1));
			var method = st.GetFrame(0).GetMethod();

			string methodName = MakeMethodName(method);
			// The indexer assignment overwrites any earlier entry, so a recursive call or an
			// overload with the same name replaces the first entry time.
			methodEnterTimeList[methodName] = Stopwatch.GetTimestamp();
		}

		/// <summary>メソッドを出たことを表すTracePointを出力する（このメソッドを呼んだメソッドのこと）</summary>
		[Conditional("TRACEPOINT")]
		public static void LeaveMethod() {
			long leaveTime = Stopwatch.GetTimestamp();

			StackTrace st = new StackTrace(new StackFrame(1));
			var method = st.GetFrame(0).GetMethod();
			string methodName = MakeMethodName(method);
			// A leave with no matching enter is ignored; a matched entry is removed so the next
			// enter starts clean.
			if (methodEnterTimeList.TryGetValue(methodName, out long enterTime)) {
				methodEnterTimeList.Remove(methodName);
				_ = (float)(leaveTime - enterTime) / Stopwatch.Frequency;
			}
		}

		private static string MakeMethodName(System.Reflection.MethodBase method) {
			// The key is the declaring type plus the method name, with no parameters, which is why
			// overloads share one key.
			return $"{method.DeclaringType.FullName}.{method.Name}";
		}

		private static Dictionary<string, long> methodEnterTimeList = new Dictionary<string, long>();
	}
}
