using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Ulozene konstanty pro Vector2.
    /// </summary>
    public static class CVector2
    {
        public static readonly Vector2 zero = Vector2.zero;
    }
}
