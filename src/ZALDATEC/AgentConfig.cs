/*
 * Serializable pairing of an agent type with an initial pool size.
 */
using System;
using UnityEngine;

namespace ZALDATEC
{
    [Serializable]
    public partial class AgentConfig
    {
        public AgentType type;
        public Int32 initialPoolSize;
    }
}
