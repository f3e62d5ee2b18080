// Stand-in for the Invector character-controller asset: only the health the scripts read and change.
using UnityEngine;

namespace Invector.CharacterController
{
    public class vCharacter : MonoBehaviour
    {
        public float currentHealth = 100;
    }
}

namespace Invector
{
    public class v_AIController : CharacterController.vCharacter { }
}
