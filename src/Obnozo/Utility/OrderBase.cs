/*
 * Base for a unit of work that a caller starts and may abort. Subclasses put their work in
 * OnStartOrder and OnAbortOrder and report the outcome through the protected dispatch methods.
 * Those methods invoke the callbacks the caller set, unless the order has been aborted.
 */
using System;
using UnityEngine;


namespace Obnozo.Utility
{
    public class OrderBase
    {

        #region Callbacks
        public Action<OrderBase> OrderComplete { private get; set; }
        public Action<OrderBase> OrderError { private get; set; }
        #endregion

        public bool IsStarted { get; private set;  }
        public bool IsAborted { get; private set;}

        public void StartOrder()
        {
            IsAborted = false;
            OnStartOrder();
            // IsStarted is set only after OnStartOrder returns, so a subclass that dispatches
            // completion synchronously inside OnStartOrder does so while IsStarted is still false.
            IsStarted = true;
        }

        public void AbortOrder()
        {
            OnAbortOrder();
            // Once aborted, both dispatch methods stay silent until the next StartOrder clears the
            // flag.
            IsAborted = true;
        }

        protected void DispatchOrderComplete()
        {
            if(OrderComplete != null && !IsAborted)
            {
                OrderComplete(this);
            }
        }

        protected void DispatchOrderError()
        {
            if(OrderError != null && !IsAborted)
            {
                OrderError(this);
            }
        }

        protected virtual void OnStartOrder()
        {

        }

        protected virtual void OnAbortOrder()
        {

        }
    }
}
