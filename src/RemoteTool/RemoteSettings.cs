/*
 * Editor-created asset holding a list of A/B test names, a selection index and a cohort string,
 * which RemoteManager reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Serialization;

namespace RemoteTool
{
    [Serializable]
    [CreateAssetMenu(fileName = "RemoteSettings", menuName = "Remote Settings/New Remote Settings", order = 1)]
    public class RemoteSettings : ScriptableObject 
    {
        public List<string> ABTests;
        /// <summary>
        /// Hidden from the Inspector, and RemoteManager treats 0 as "use remote config".
        /// </summary>
        [HideInInspector]
        public int index;
        /// <summary>
        /// Lets data serialized under the name debugForcedCohort load into this field.
        /// </summary>
        [HideInInspector]
        [FormerlySerializedAs("debugForcedCohort")] 
        public string cohort;
    }
}
