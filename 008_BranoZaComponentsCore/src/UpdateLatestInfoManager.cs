/*
 * Coordinates one round of "latest information" updates across every registered IInvokable.
 * UpdateAsync starts an outer BackgroundWorker that filters the invokers by permission, gives each
 * one its own UpdateLatestInfoInvoker, reports progress through StatusChanged, and blocks until
 * all of them finish. Each invoker's completion removes its entry from invokingWorkers under a
 * lock, and the last removal sets invokingWorkersCompletedEvent, which also releases WaitForUpdate
 * and Terminate. CancelUpdate and Terminate abort the running invoker threads. Only one instance
 * may exist, and the static members reach it through the instance field, so the constructor must
 * run before they are used.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;

namespace BranoZa.Components.Core {
    /// <summary>アプリケーションに掲示された最新情報を取得するための処理を統括するクラス</summary>
	public class UpdateLatestInfoManager {
        /// <summary>更新処理実施パーミット要求ハンドラ</summary>
        /// <param name="invoker">invoker</param>
        /// <returns>trueのとき更新処理を実施する。falseのとき更新処理を実施しない</returns>
		public delegate bool HasUpdatePermitionHandler(IInvokable invoker);

        /// <summary>最新情報更新に呼応するクラスのインターフェイス</summary>
		public interface IInvokable {
            /// <summary>更新パーミットの種類</summary>
			PermitType PermitType { get; }
			/// <summary>最新情報更新処理</summary>
			void OnUpdateLatestInformation();
			/// <summary>最新情報更新のキャンセル開始を通知する</summary>
			void OnUpdateLatestInformationCanceling();
			/// <summary>最新情報更新のキャンセル完了を通知する</summary>
			void OnUpdateLatestInformationCanceled();
		}

		/// <summary>最新情報取得の更新パーミットの種類</summary>
		public enum PermitType {
			/// <summary>常に実施</summary>
			None,
			/// <summary>実施しない</summary>
			Prohibition,
			/// <summary>インストールIDが必要</summary>
			NeedInstallationID,
			/// <summary>顧客登録が必要</summary>
			NeedCustomerRegistration
		}

		// 更新窓口が複数存在してもよいようにEventHandlerでイベント実装します。
		/// <summary>更新処理完了イベント</summary>
		public event RunWorkerCompletedEventHandler UpdateCompleted;
		/// <summary>更新ステータス変更イベント</summary>
		public event EventHandler<ContentStatusChangedEventArgs> StatusChanged;

		/// <summary>更新処理を実施するための一時デリゲート</summary>
		protected delegate void UpdateLatestInfoCaller();

		/// <summary>登録された更新窓口のリスト</summary>
		private List<IInvokable> invokerInstanceList = new List<IInvokable>();

		/// <summary>最新情報更新処理を実行するBackgroundWorker</summary>
		private BackgroundWorker updateInfoWorker = new BackgroundWorker();

		/// <summary>最新情報更新処理を実行するワーカリスト。そのバックグラウンドワーカ</summary>
		private Dictionary<UpdateLatestInfoInvoker, IInvokable> invokingWorkers = new Dictionary<UpdateLatestInfoInvoker, IInvokable>();

		/// <summary>実行対象のワーカの数</summary>
		private int invokableWorkersCount = 0;

		/// <summary>ワーカ完了シグナル。invokerがすべて動作を完了したときシグナル状態のイベント</summary>
		private ManualResetEvent invokingWorkersCompletedEvent = new ManualResetEvent(true);

		/// <summary>デバック出力用のトレースソース</summary>
		private TraceSource tracer = new TraceSource("UpdateLatestInfoManager");

        /// <summary>更新処理実施パーミットの判定処理</summary>
		public HasUpdatePermitionHandler HasUpdatePermition = null;

        /// <summary>シングルトンのインスタンスへの参照</summary>
		private static UpdateLatestInfoManager instance = null;

        /// <summary>
        /// インスタンスを作成する
        /// </summary>
		public UpdateLatestInfoManager() {
			// A second construction throws, so the first instance stays the one the static members
			// use.
			if (UpdateLatestInfoManager.instance != null) {
				throw new InvalidOperationException("最新情報更新ハンドラ管理者のインスタンスを複数作成しようとしています。");
			}
			UpdateLatestInfoManager.instance = this;
		}

        /// <summary>最新情報更新ハンドラを追加する。</summary>
        /// <param name="invoker">ハンドラを持つクラスのインスタンス</param>
		public static void Register(IInvokable invoker) {
			// Duplicate registrations are ignored, so an invoker is updated once per round however
			// often it registers.
			var list = instance.invokerInstanceList;
			if (!list.Contains(invoker)) {
				list.Add(invoker);
			}
		}

		/// <summary>
		/// 情報更新プロセスが完了するまで待つ。
		/// </summary>
		/// <returns>情報取得プロセスが完了した</returns>
		public static bool WaitForUpdate() {
			// -1 is WaitHandle's infinite timeout.
			return WaitForUpdate(-1);
		}

		/// <summary>
		/// 情報更新プロセスが完了までの時間にタイムアウト指定して情報更新を行うスレッドが終了するまで待つ。
		/// </summary>
		/// <param name="timeout_ms">最大待ち時間（ミリ秒）</param>
		/// <returns>情報取得プロセスが完了した</returns>
		public static bool WaitForUpdate(int timeout_ms) {
			// Returns true at once when no round is running, because the event starts signalled
			// and is set again at the end of each round.
			return instance.invokingWorkersCompletedEvent.WaitOne(timeout_ms);
		}

		/// <summary>情報更新処理を行っているかどうか</summary>
		public static bool IsBusy {
			// Busy spans the whole outer round, from filtering through waiting for every invoker.
			get { return instance.updateInfoWorker.IsBusy; }
		}

		/// <summary>情報更新窓口に更新要求を行う</summary>
		public void UpdateAsync() {
			// Overlapping requests are dropped, not queued.
			if (IsBusy) {
				tracer.TraceInformation(string.Format("updateInfoWorker: Now running."));
				return;
			}

			// A fresh worker for each round, so handlers from earlier rounds do not pile up on one
			// worker.
			updateInfoWorker = new BackgroundWorker();
			updateInfoWorker.DoWork += new DoWorkEventHandler(updateInfoWorker_DoWork);
			updateInfoWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(updateInfoWorker_RunWorkerCompleted);
			// Adds the event's current delegate list, so whoever subscribed to UpdateCompleted at
			// this moment is called when the round ends; later subscribers wait for the next
			// round.
			updateInfoWorker.RunWorkerCompleted += UpdateCompleted;
			updateInfoWorker.WorkerSupportsCancellation = true;
			// Reset before the worker starts, so a WaitForUpdate made right after UpdateAsync
			// blocks instead of seeing the previous round's signal.
			invokingWorkersCompletedEvent.Reset();
			updateInfoWorker.RunWorkerAsync();
		}

		/// <summary>情報更新窓口を巡回して更新要求を行う</summary>
		private void updateInfoWorker_DoWork(object sender, DoWorkEventArgs e) {
			tracer.TraceInformation(string.Format("updateInfoWorker: DoWork Start."));

			// With nothing registered, the event is set again so that waiters are released.
			if (this.invokerInstanceList.Count() == 0) {
				invokingWorkersCompletedEvent.Set();
				return;
			}
			// 更新処理を行うinvokerのリスト。
			var invokers = JudgeInvokersByUpdatePermition();

			// このリストの件数を最大とする。
			invokableWorkersCount = invokers.Length;

			// Starts all invokers, shows progress, then blocks this background thread until the
			// last invoker completion sets the event, and finally hides progress. Progress is
			// computed only in this branch, so UpdateStatus never divides by a zero count.
			if (invokers.Length != 0) {
				// 実行対象の情報更新処理に対するイベントが完了したことを表すイベント状態をリセット。
				invokingWorkersCompletedEvent.Reset();

				// 更新処理の実行
				RunInvokerAsync(invokers);

				// ステータスパネル表示処理
				UpdateStatus(true);

				// 全ての情報更新処理が完了するまで待つ
				this.invokingWorkersCompletedEvent.WaitOne();

				// ステータスパネル非表示処理
				UpdateStatus(false);
			} else {
				// No permitted invokers: signal completion at once so that waiters are released.
				invokingWorkersCompletedEvent.Set();
			}

			tracer.TraceInformation(string.Format("updateInfoWorker: DoWork End.\n"));
		}

		private void updateInfoWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			// Cancellation, or an exception thrown in DoWork, stops any invokers still running,
			// with notifications.
			if (e.Cancelled || e.Error != null) {
				CancelInvokingWorkers(true);
				// An error before any invoker started leaves nothing to set the event.
				lock (this.invokingWorkers) {
					if (this.invokingWorkers.Count == 0) {
						invokingWorkersCompletedEvent.Set();
					}
				}
			}
		}

		/// <summary>
		/// The lock is held for the whole loop, so invoker completions cannot remove entries during
		/// it; they remove their entries after the loop. With notice false, as used by Terminate,
		/// the Canceling and Canceled callbacks are skipped.
		/// </summary>
		private void CancelInvokingWorkers(bool notice) {
			lock (this.invokingWorkers) {
				tracer.TraceInformation(string.Format("updateInfoWorker: 更新キャンセル処理実行"));
				foreach(var worker in this.invokingWorkers) {
					tracer.TraceInformation(string.Format("  {0}", worker.Value.ToString()));
					if (notice) {
						worker.Value.OnUpdateLatestInformationCanceling();
					}
					// An invoker whose thread has not been created yet has no thread to abort, so
					// this call does nothing for it.
					worker.Key.Abort();
					if (notice) {
						worker.Value.OnUpdateLatestInformationCanceled();
					}
				}
			}
		}

		/// <summary>情報更新処理中であれば、処理を中断します。</summary>
		public void CancelUpdate() {
			CancelInvokingWorkers(true);
		}

		/// <summary>
		/// 有効な最新情報更新窓口の情報を集める
		/// </summary>
		/// <returns>最新情報更新窓口</returns>
		private IInvokable[] JudgeInvokersByUpdatePermition() {
			var result = new List<IInvokable>();

			tracer.TraceInformation("JudgeInvokersByUpdatePermition");
			foreach (var invoker in invokerInstanceList) {
				tracer.TraceInformation("[Invoker] {0}", invoker);
				tracer.TraceInformation("  PermitType: {0}", invoker.PermitType);
				bool isPermition = true;
				// When set, the permission delegate replaces IsUpdateOK entirely; it is evaluated
				// once per invoker in every round.
				if (HasUpdatePermition != null) {
					isPermition = HasUpdatePermition(invoker);
				} else {
					isPermition = IsUpdateOK(invoker);
				}
				if (isPermition) {
					tracer.TraceInformation("  -> OK");
					result.Add(invoker);
				} else {
					tracer.TraceInformation("  -> NG");
				}
			}

			return result.ToArray();
		}

		private bool IsUpdateOK(IInvokable invoker) {
			// Fallback rule: only Prohibition is refused, and every other PermitType passes.
			if (invoker.PermitType == PermitType.Prohibition) {
				return false;
			}
			return true;
		}

        /// <summary>指定された更新窓口の最新情報更新処理を非同期で開始する。</summary>
        /// <param name="invokers">更新処理窓口</param>
		private void RunInvokerAsync(IInvokable[] invokers) {
			tracer.TraceInformation("RunInvokerAsync: 開始");

			// All entries are added before any invoker starts, so the dictionary holds every
			// invoker of the round before a completion can arrive.
			foreach (var invoker in invokers) {
				var ultImfInvoker = new UpdateLatestInfoInvoker();
				ultImfInvoker.RunWorkerCompleted += updateLatestInfoInvoker_RunWorkerCompleted;
				invokingWorkers.Add(ultImfInvoker, invoker);
			}
			// Invokers are started under the lock, so a fast completion waits until every invoker
			// has started before it removes its entry and possibly sets the event.
			lock (invokingWorkers) {
				foreach(var worker in this.invokingWorkers) {
					var ultImfInvoker = worker.Key;
					var invoker = worker.Value;

                    // 非同期実行開始。
					ultImfInvoker.RunWorkerAsync(invoker);

					tracer.TraceInformation("RunInvokerAsync DoWork: " + invoker.ToString());
				}

				tracer.TraceInformation("RunInvokerAsync: 完了");
			}
		}
        
        /// <summary>最新情報更新完了ハンドラ。情報更新処理対象のハンドラが完了するたび更新される。
        /// すべての情報更新処理が完了したとき、<see cref="invokingWorkersCompletedEvent"/>に対してシグナル状態を通知する。
        /// このイベントにより情報更新を定期的に行うプロセスが情報更新処理の完了を検知する。</summary>
        private void updateLatestInfoInvoker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			// Entry removal and the zero-count check share the lock with starting and cancelling,
			// which keeps the count consistent.
			lock(this.invokingWorkers) {
				var ultImfInvoker = sender as UpdateLatestInfoInvoker;

				IInvokable invoker = null;
				// A sender not found in the dictionary is skipped, but the count is still checked.
				invokingWorkers.TryGetValue(ultImfInvoker, out invoker);
				if (invoker != null) {
					tracer.TraceInformation("RunInvokerAsync RunWorkerCompleted: " + invoker.ToString());

					// Errors and cancellation are only traced; the entry is removed either way, so
					// one failing invoker does not hold up the round.
					if (e.Error != null) {
						tracer.TraceInformation("例外が発生しました。");
						tracer.TraceInformation("{0}", e.Error.ToString());
					} else if (e.Cancelled) {
						tracer.TraceInformation("キャンセルされました。");
					}

					invokingWorkers.Remove(ultImfInvoker);
				}

				// 全てのinvokerからの情報取得プロセスが完了したかどうか判断。
				if (invokingWorkers.Count == 0) {
					tracer.TraceInformation("RunInvokerAsync RunWorkerCompleted: 全ての更新が完了しました。");
					this.invokingWorkersCompletedEvent.Set();
				}
			}
		}

		/// <summary>情報更新処理を終了する</summary>
		public void Terminate() {
			tracer.TraceInformation("Terminate: 未終了のinvokerを停止");
			// Aborts the invokers without the Canceling and Canceled callbacks.
			CancelInvokingWorkers(false);

			// 情報更新を行うプロセスを停止する。
			if (updateInfoWorker.IsBusy) {
				tracer.TraceInformation("Terminate: updateInfoWorkerを停止");
				updateInfoWorker.WorkerSupportsCancellation = true;
				// CancelAsync only sets the cancellation request; the worker ends when its DoWork
				// returns, which follows the completion of the aborted invokers.
				updateInfoWorker.CancelAsync();
			}

			// 情報更新処理完了待ち。
			if (invokingWorkersCompletedEvent.WaitOne(3000)) {
				tracer.TraceInformation("Terminate: 全ての更新が完了しました。");
			}
			else {
				tracer.TraceInformation("Terminate: ERROR: 全ての更新完了待ちでタイムアウトしました。");
			}
		}

		private void UpdateStatus(bool isBusy) {
			UpdateLatestInfoStatus status;
			if (isBusy) {
				float progressValue = 0;

				float maxWorker = invokableWorkersCount;
				float currentWorker = 0;
				lock(invokingWorkers) {
					currentWorker = invokingWorkers.Count;
				}

				// Share of invokers already finished. For example, with 4 started and 3 still in
				// the dictionary, 100 * (4 - 3) / 4 = 25, which is cast to 25.
				progressValue = 100.0f * (maxWorker-currentWorker) / maxWorker;

				status = new UpdateLatestInfoStatus();
				status.IsBusy = true;
				status.ProgressPercentage = (int)progressValue;
			}
			else {
				status = new UpdateLatestInfoStatus();
				// The hidden state sets no percentage; ProgressPercentage keeps the default of a
				// new UpdateLatestInfoStatus.
				status.IsBusy = false;
			}

			// デバック出力。
			tracer.TraceInformation("UpdateStatus() {0} {1}[%]", status.IsBusy, status.ProgressPercentage);

			if (StatusChanged != null) {
				StatusChanged(this, new ContentStatusChangedEventArgs(status));
			}
		}

		/// <summary>最新情報を更新処理を実行するクラス。各IInvokable実装クラスに対して情報更新処理を依頼する。</summary>
		private class UpdateLatestInfoInvoker : Object {
			/// <summary>最新情報更新処理の完了を伝える。</summary>
			public event RunWorkerCompletedEventHandler RunWorkerCompleted;

			/// <summary>情報取得更新を行うスレッド。abort対応のため。</summary>
			private Thread wokerThread = null;

			/// <summary>最新情報更新スレッドの開始</summary>
			public void RunWorkerAsync(IInvokable invoker) {
				// A new BackgroundWorker for each call; its DoWork runs the invoker on a separate
				// Thread so that Abort has a thread to target.
				BackgroundWorker worker = new BackgroundWorker();
				worker.DoWork += new DoWorkEventHandler(worker_DoWork);
				worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
				worker.RunWorkerAsync(invoker);
			}

			private void worker_DoWork(object sender, DoWorkEventArgs e) {
				var invoker = e.Argument as IInvokable;
				Exception error = null;
				// Catching ThreadAbortException first and rethrowing it keeps an abort out of the
				// captured error.
				ThreadStart imfChecker = delegate {
					try {
						invoker.OnUpdateLatestInformation();
					} catch (ThreadAbortException) {
						throw;
					} catch (Exception ex) {
						error = ex;
					}
				};
				wokerThread = new Thread(imfChecker);
				wokerThread.Name = invoker.ToString();
				wokerThread.Start();
				// Join blocks the pooled worker thread until the invoker returns or is aborted.
				wokerThread.Join();
				if (error != null) {
					// Rethrown here so the BackgroundWorker reports it as e.Error to the
					// completion handlers.
					throw error;
				}
			}

			private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
				if (RunWorkerCompleted != null) {
					// Raised again with this invoker object as sender, which is the key the
					// manager looks up.
					RunWorkerCompleted(this, e);
				}
			}

            /// <summary>最新情報更新処理を停止する</summary>
			public void Abort() {
				// Null until DoWork has created the thread.
				if (this.wokerThread != null) {
					this.wokerThread.Abort();
				}
			}
		}
	}
}
