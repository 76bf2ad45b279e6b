/*
 * Asset holding the revive UI prefab, created from the editor's asset menu.
 */
using UnityEngine;

namespace Alrenix.Module.Revive
{
    [CreateAssetMenu(fileName ="ReviveUI1", menuName = "Alrenix Template/ReviveUI")]
    public class ReviveUIData : ScriptableObject
    {
        [Header("UI Prefab")]
        [SerializeField]
        public GameObject UIPrefab;
    }
}
