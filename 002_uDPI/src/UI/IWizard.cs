using System.Collections.Generic;
using uDPI.DataTypes;
using System;
using uDPI.Delegates;
using uDPI.Common;

namespace uDPI.UI
{
    /// <summary>
    /// Delegate used when aborting a method and validating whether the method has completed.
    /// </summary>
    /// <param name="result">If true the method has successfully aborted and completed, if false the method
    /// has failed to abort or has not completed.
    /// </param>
    public delegate void AbortMethodCallback(bool result);

    /// <summary>
    /// Button state during a method execution.
    /// </summary>
    public enum MethodPageButtonState
    {
        None,
        Initial,
        InProgress,
        Intermediate,
        MethodComplete,
        CancelDisable,
        FinishInProgress,
        IntermediateInProgress
    }
    
    /// <summary>
    /// Interface providing the Wizard functionality.
    /// </summary>
    public interface IWizard
    {
        /// <summary>
        /// Adds the method page as the new page.
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        void AddMethodPage(string pageName);

        /// <summary>
        /// Adds the page after the specified item.
        /// </summary>
        /// <param name="after">The item after which, the page to be added.</param>
        /// <param name="pageName">Name of the page.</param>
        void AddPageAfter(string after, string pageName);

        /// <summary>
        /// Adds the page before the specified item.
        /// </summary>
        /// <param name="beforePage">The item before which , the page to be added.</param>
        /// <param name="pageName">Name of the page.</param>
        void AddPageBefore(string beforePage, string pageName);

        /// <summary>
        /// Remove the specfiied page from the wizard.
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        void RemovePage(string pageName);

        /// <summary>
        /// Remove all pages from the wizard.
        /// </summary>
        void RemoveAllPages();

        /// <summary>
        /// Navigates back in the wizard.
        /// </summary>
        void NavigateBack();

        /// <summary>
        /// Set's the state of the action buttons.
        /// </summary>
        /// <param name="state">Defines the state of the button.</param>
        void SetActionButtonState(MethodPageButtonState state);

        // Error/Abort Handling
        /// <summary>
        /// Loads the abort or error page after read fail.
        /// </summary>
        /// <param name="readResponse">The read response.</param>
        /// <param name="customErrorMsg">The custom error MSG.</param>
        /// <param name="abortPage">The abort page.</param>
        /// <param name="errorPage">The error page.</param>
        /// <param name="resultCallback">The result callback.</param>
        void LoadAbortOrErrorPageAfterReadFail(DpiList<ReadResult> readResponse, string customErrorMsg, string abortPage, string errorPage, LoadNextCallback resultCallback);

        /// <summary>
        /// Loads the abort or error page after write fail.
        /// </summary>
        /// <param name="writeResponse">The write response.</param>
        /// <param name="customErrorMsg">The custom error MSG.</param>
        /// <param name="abortPage">The abort page.</param>
        /// <param name="errorPage">The error page.</param>
        /// <param name="resultCallback">The result callback.</param>
        void LoadAbortOrErrorPageAfterWriteFail(DpiList<WriteResult> writeResponse, string customErrorMsg, string abortPage, string errorPage, LoadNextCallback resultCallback);

        /// <summary>
        /// Loads the error page.
        /// </summary>
        /// <param name="errorMsg">The error MSG.</param>
        /// <param name="errorPage">The error page.</param>
        /// <param name="resultCallback">The result callback.</param>
        void LoadErrorPage(string errorMsg, string errorPage, LoadNextCallback resultCallback);

        /// <summary>
        /// Enables or disables the parent widget.
        /// </summary>
        bool IsWidgetEnabled{ set; }

        /// <summary>
        /// Add the abort method.
        /// </summary>
        /// <param name="methodName">The method name.</param>
        void AddAbortMethod(string methodName, bool hasGUI);

        /// <summary>
        /// Removes the abort method.
        /// </summary>
        /// <param name="methodName">The method name.</param>
        void RemoveAbortMethod(string methodName);

        /// <summary>
        /// Gets the abort method list.
        /// </summary>
        /// <returns>List of methods.</returns>
        Dictionary<string, bool> GetAbortMethodList();

        /// <summary>
        /// Processes the abort methods.
        /// </summary>
        /// <param name="methodCallback">The method callback.</param>
        void ProcessAbortMethods(AbortMethodCallback methodCallback);

        /// <summary>
        /// Processes the abort method.
        /// </summary>
        /// <param name="methodName">The method name.</param>
        /// <param name="hasGUI">if set to true the method has GUI else false.</param>
        /// <param name="methodCallback">The method callback.</param>
        void ProcessAbortMethod(string methodName, bool hasGUI, AbortMethodCallback methodCallback);
    }
}
