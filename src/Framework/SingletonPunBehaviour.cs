namespace com.jalnevo.framework
{
    /// <summary>
    /// SingletonMonoBehaviour for a Photon.PunBehaviour, so T also receives Photon's callbacks.
    /// </summary>
    class SingletonPunBehaviour<T> : Photon.PunBehaviour where T : Photon.PunBehaviour
    {
        public static T Instance
        {
            get { return SingletonMonoBehaviour<T>.Instance; }
        }
    }
}
