using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;
using System.ComponentModel;
namespace BriveVel
{
    /// <summary>
    /// Runs a stepped effect on a pool thread. One instance allows only one run at a time.
    /// </summary>
    class MyEffect
    {
        bool _myTaskIsRunning;
        readonly object _sync = new Object();

        #region Events
        public event AsyncCompletedEventHandler MyEffectCompleted;
        #endregion

        #region Delegates
        delegate void MyEffectWorkerDelegate(int nbstep, UIElement element, Action<int,int> actionEffect);
        #endregion
        #region Constructors
        public MyEffect()
        {
            
        }
        #endregion

        public bool IsBusy
        {
            get { return _myTaskIsRunning; }
        }
        /// <summary>
        /// Each step runs synchronously on the element's dispatcher, then the thread sleeps 5 ms,
        /// so 100 steps take at least 500 ms. An nbstep of zero or less runs no step.
        /// </summary>
        private void MyEffectWorker(int nbstep, UIElement element, Action<int,int> actionEffect)
        {
            for (int n = 0 ; n < nbstep ; n ++)
            {
                    if (element.Dispatcher.Thread != Thread.CurrentThread)
                    {
                            element.Dispatcher.Invoke(actionEffect,nbstep,n);
                    }
                    else
                    {
                            actionEffect(nbstep, n);
                    }
                Thread.Sleep(5);
            }
        }

        // This method starts an asynchronous call for MyEffectWorker.
        public void MyEffectAsync(int nbstep, UIElement element, Action<int,int> actionEffect)
        {
            // Create a delegate to MyEffectWorker 
            MyEffectWorkerDelegate workerDelegate = new MyEffectWorkerDelegate(MyEffectWorker);
            AsyncCallback taskCompletedCallback =
                new AsyncCallback(MyEffectCompletedCallback);
            AsyncOperation aop;
            // The callback clears the flag under the same lock. Even a worker that ends at once
            // therefore cannot clear it before it is set here.
            lock (_sync)
            {
                // If the task is already in progress,raise an exception at the caller thread.
                if (_myTaskIsRunning)
                    throw new InvalidOperationException("The control is currently busy.");

                // Captures the caller's SynchronizationContext. When started from the WPF UI
                // thread, completion is raised back on that thread.
                aop = AsyncOperationManager.CreateOperation(null);

                // Set the task to in progress.
                workerDelegate.BeginInvoke(nbstep, element, actionEffect, taskCompletedCallback, aop);

                // Set the flag to say that the task is running
                _myTaskIsRunning = true;
            }
        }

        // This callback method is get called on the worker thread,when the MyEffectWorker 
        // method is completed. Use this method to clean up any resources left as
        // a result of the asynchronous call to MyEffectWorker method.
        private void MyEffectCompletedCallback(IAsyncResult ar)
        {
            // Get the original worker delegate and the AsyncOperation instance.
            MyEffectWorkerDelegate workerDelegate =(MyEffectWorkerDelegate)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            AsyncOperation aop = (AsyncOperation)ar.AsyncState;

            // Finish the asynchronous operation.
            workerDelegate.EndInvoke(ar);

            // No more tasks are pending now,flag the state to reflect this.
            lock (_sync)
            {
                // No more tasks are in progress, set the state to reflect this.
                _myTaskIsRunning = false;
            }

            // Raise so that the client knows that the task is completed.
            AsyncCompletedEventArgs eventArgs = new AsyncCompletedEventArgs(null, false, null);
            // Posting also ends the operation, so aop cannot be reused. Handlers run on the
            // captured context, not on the worker thread.
            aop.PostOperationCompleted(delegate(object e) {
                OnMyEffectCompleted((AsyncCompletedEventArgs)e);},eventArgs);
        }
        protected virtual void OnMyEffectCompleted(AsyncCompletedEventArgs e)
        {
            if (MyEffectCompleted != null)
                MyEffectCompleted(this, e);
        }
    }
}
