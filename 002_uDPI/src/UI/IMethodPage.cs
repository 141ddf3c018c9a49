using uDPI.Common;
using uDPI.DataTypes;
using System;

namespace uDPI.UI
{
    /// <summary>
    /// Delegate used when the <see cref="IMethodPage.OnCancel"/> is invoked. 
    /// </summary>
    public delegate void LoadCancelCallback();

    /// <summary>
    /// Delegate used when the <see cref="IMethodPage.OnNext"/> is invoked. 
    /// </summary>
    public delegate void LoadNextCallback();

    /// <summary>
    /// Generic delegate used to pass data back to the caller.
    /// </summary>
    /// <param name="data">The data gathered.</param>
    public delegate void GenericCallback(object data);

    /// <summary>
    /// Interface which defines the functionality implemented by method pages to
    /// provide a Wizard like work flow.
    /// </summary>
    public interface IMethodPage: IDisposable
    {
        /// <summary>
        /// Gets or sets the wizard holding this page.
        /// </summary>
        /// <value>Wizard holding this page.</value>
        IWizard Wizard { set; get; }

        /// <summary>
        /// Gets or sets the widget controller.
        /// </summary>
        /// <value>The controller.</value>
        IWidgetController Controller { get; set; }

        /// <summary>
        /// Gets or sets the page definition.
        /// </summary>
        /// <value>The page definition.</value>
        LayoutDefinition PageDefinition { get; set; }

        /// <summary>
        /// Method called when the page is loaded.
        /// </summary>
        void Enter();

        /// <summary>
        /// Method called when the page is about to navigated away.
        /// </summary>
        void Leave();

        /// <summary>
        /// Method called when a once navigate away from the page is navigated back
        /// into the page.
        /// </summary>
        void ReEnter();

        /// <summary>
        /// Method called when Next button clicked.
        /// </summary>
        /// <param name="nextCallback">Callback to be invoked if the page wants to continue invoking the next functionality implementation.</param>
        void OnNext(LoadNextCallback nextCallback);
        
        /// <summary>
        /// Method called when the Back button clicked.
        /// </summary>
        void OnBack();
        
        /// <summary>
        /// Gets called when cancel button clicked.
        /// </summary>
        /// <param name="nextCallback">Callback to be invoked if the page wants to continue invoking the cancel functionality implementation.</param>
        void OnCancel(LoadCancelCallback nextCallback);

        /// <summary>
        /// Method called when the finish button is clicked.
        /// </summary>
        void OnFinish();

        /// <summary>
        /// Method called when the widget is being closed.
        /// </summary>
        void WidgetClosing();

        /// <summary>
        /// Get flow of the method being executed.
        /// </summary>
        /// <param name="callback">Callback to invoke once the details are gathered.</param>
        void GetFlow(GenericCallback callback);
    }
}
