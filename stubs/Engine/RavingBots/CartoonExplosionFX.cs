// Stand-in for RavingBots' Cartoon Explosion effect: playing it shows nothing here.
namespace RavingBots.CartoonExplosion
{
    public class CartoonExplosionFX : UnityEngine.MonoBehaviour
    {
        public void Play()
        {
        }
    }
}
