/*
 * Holds a static instance of itself and a static Dialog.Callback, and nothing else.
 */
namespace A
{
    public class DialogCallbackHolder
    {
        private static DialogCallbackHolder s_instance;

        private static Dialog.Callback s_callback;
    }
}
