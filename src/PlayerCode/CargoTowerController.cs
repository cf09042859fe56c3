using UnityEngine;

namespace CodeBase.PlayerCode
{
    public class CargoTowerController : MonoBehaviour
    {
        [SerializeField, Header("Settings")] private Animator towerAnimator;
        
        /// <summary>
        /// Hashing the parameter name once avoids a string lookup on every Animator call.
        /// </summary>
        private readonly int speedKey = Animator.StringToHash("Speed");

        public void SetSpeed(float _speed)
        {
            
        }
    }
}
