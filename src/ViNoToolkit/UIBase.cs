/*
 * A base MonoBehaviour for UI widgets that passes Unity's Awake, Start, Update, OnEnable and
 * OnDisable calls on to virtual hooks, so subclasses override the hooks instead of declaring the
 * Unity methods. The touch and color hooks have default versions that do nothing.
 */
using UnityEngine;

namespace ViNoToolkit
{
    public class UIBase : MonoBehaviour
    {
        // Virtual Overrides

        public virtual void OnAwake()
        {

        }

        public virtual void OnStart()
        {

        }

        public virtual void OnUpdate()
        {

        }

        public virtual void OnEnabled()
        {

        }

        public virtual void OnDisabled()
        {

        }

        /// <summary>
        /// By default, touch-began and touch-ended return false while touch-moving and touch-out
        /// return true, so a subclass that overrides only some of them keeps these values for the
        /// rest.
        /// </summary>
        public virtual bool OnTouchBegan()
        {
            return false;
        }
        public virtual bool OnTouchMoving()
        {
            return true;
        }
        public virtual bool OnTouchOut()
        {
            return true;
        }
        public virtual bool OnTouchEnded()
        {
            return false;
        }

        public virtual void SetNormalColor(float duration) { }
        public virtual void SetHoverColor(float duration) { }
        public virtual void SetActiveColor() { }
        public virtual void SetDeactiveColor() { }
        public virtual void SetFocusedColor() { }

        // MonoBehaviour

        void Awake()
        {
            // Unity finds these private methods by name, so a subclass that declares its own
            // Awake, Update and so on is called in their place and the matching hook no longer
            // runs.
            OnAwake();
        }

        void Start()
        {
            OnStart();
        }

        void Update()
        {
            OnUpdate();
        }

        void OnEnable()
        {
            OnEnabled();
        }

        void OnDisable()
        {
            OnDisabled();
        }
    }
}
