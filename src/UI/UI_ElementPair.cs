using UnityEngine;

namespace UI
{
    // A widget's UI_Element together with one other component of the same object.
    public struct UI_ElementPair<A> where A : Component
    {
        public UI_Element UIElement;
        public A Target;
    }
}
