/*
 * Runs a list of orders one after another. StartChain starts the first link, and each link's
 * completion callback starts the next one; after the last link the chain reports completion.
 * currentIndex is the shared state: -1 means idle, otherwise it is the index of the running link.
 * An error from a link is forwarded to the chain's error callback but does not stop or reset the
 * chain.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


namespace Obnozo.Utility
{
    public class OrderChain
    {
        public Action<OrderChain> OrderChainComplete { private get; set; }

        public Action<OrderChain> OrderChainError { private get; set; }

        private List<OrderBase> links = new List<OrderBase>();

        /// <summary>
        /// -1 means not running; any other value is the index into links of the link currently
        /// started.
        /// </summary>
        private int currentIndex = -1;

        public void AddChainLink(OrderBase orderChainLink)
        {
            links.Add(orderChainLink);
        }

        public void StartChain()
        {
            if(IsRunning)
            {
                Debug.LogWarning("OrderChain::StartChain() - Attempt to start an OrderChain multiple times");
                return;
            }

            // StartChain needs at least one link, since links[0] is read directly.
            currentIndex = 0;
            StartLinkOrder(currentIndex);
        }
        public bool IsRunning
        {
            get { return currentIndex != -1;}
        }

        public void Clear()
        {
            Abort();
            links.Clear();
            currentIndex = -1;
        }

        public void Abort()
        {
            if(!IsRunning)
            {
                return;
            }

            if(links.Count == 0)
            {
                return;
            }

            OrderBase currentOrder = links[currentIndex];
            currentOrder.AbortOrder();

            // Resetting the index marks the chain idle. The aborted link's later dispatches are
            // suppressed by its own IsAborted flag.
            currentIndex = -1;
        }

        private void StartLinkOrder(int index)
        {
            OrderBase orderChainLink = links[index];
            // The handlers are assigned each time a link starts, so the caller never wires these
            // callbacks itself.
            orderChainLink.OrderComplete = HandleOrderChainLinkComplete;
            orderChainLink.OrderError = HandleOrderChainError;
            orderChainLink.StartOrder();
        }

        /// <summary>
        /// currentIndex is left unchanged, so IsRunning stays true and StartChain will refuse to
        /// run again until Abort or Clear is called.
        /// </summary>
        private void HandleOrderChainError(OrderBase order)
        {
            if(OrderChainError != null)
            {
                OrderChainError(this);
            }
        }

        private void HandleOrderChainLinkComplete(OrderBase orderChainLink)
        {
            // Detaching the handler stops a second completion from this link from advancing the
            // chain again.
            orderChainLink.OrderComplete = null;
            currentIndex++;
            if(currentIndex < links.Count)
            {
                StartLinkOrder(currentIndex);
            }
            else
            {
                //We need set this here because the callback might start the same chain so we can't
                //start its callback as reset
                currentIndex = -1;

                if(OrderChainComplete != null)
                {
                    OrderChainComplete(this);
                }
            }
        }
    }
    
}
