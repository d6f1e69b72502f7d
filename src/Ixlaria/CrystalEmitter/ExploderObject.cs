using UnityEngine;

namespace Ixlaria.CrystalEmitter
{
    /// <summary>
    /// Blows away every object tagged Exploder, the crystals among them: each is hidden and
    /// deactivated with its children. PanelResetScene brings back the ones tagged at its Start.
    /// </summary>
    public class ExploderObject : MonoBehaviour
    {
        public void Explode()
        {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Exploder"))
            {
                Utils.SetVisible(go, false);
                Utils.SetActiveRecursively(go, false);
            }
        }
    }
}
