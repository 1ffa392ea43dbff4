// Stand-in for the Unity engine: UnityEngine.Component.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal override void OnDestroyed()
        {
            gameObject.components.Remove(this);
            Engine.Send(this, "OnDestroy");
            foreach (Coroutine routine in Engine.coroutines)
            {
                if (routine.owner == this)
                {
                    routine.done = true;
                }
            }
        }
    }
}
