using System;

namespace CustomListView
{
    //when the button is clicked, it invokes the DoButtonAction method
    //that needs be defined for different actions
    public class ButtonAction
    {
        /// <summary>
        /// Stays false unless a subclass override sets it; the base OnButtonClick resets it to
        /// false on every click.
        /// </summary>
        protected bool m_fActionSucceeded = false;
        public bool ActionSucceeded { get { return m_fActionSucceeded; } }
        //the first column in the ListView will be set to the string
        //returned by getting the Action result string without needing
        // to set it explicitly.  
        //Any duplicate checking can be accomplished here as well..
        public virtual String OnButtonClick()
        {
            //this is a dummy - subclasses should override this to do their download magic
            m_fActionSucceeded = false;
            // The base action writes nothing into the first column.
            return "";
        }
    }
}
