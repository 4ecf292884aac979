using UnityEngine;

namespace Common.Managers.Pool.Impl
{
    /// <summary>
    /// The App scene's object pool. Nothing takes objects from it yet.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
    }
}
