#region UsingStatment
using UnityEngine;
#endregion

namespace GarmeRen
{
    // Shares the global Singleton's instance, so both names give the same object.
    public class Singleton<T> : global::Singleton<T> where T : MonoBehaviour
    {
    }
}
