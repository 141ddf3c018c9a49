/*
 * Builds WPF widgets and controls from configuration definitions, using a resource dictionary of
 * DataTemplates keyed by each definition's TypeOf. Initialize must run first: it loads a XAML
 * ResourceDictionary from a package stream and merges it into this UserControl's Resources, where
 * SelectTemplate's FindResource looks. CreateWidget and CreateControl both select a template,
 * build its content with LoadContent, wire the definition, device and controller into the result,
 * and call Initialize on it. Each then registers the result with its owner: the device for
 * widgets, the widget controller for controls. Controls also have the enable and visible rules
 * applied from their definition.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using uDPI.Log;

using uDPI.Device;
using uDPI.Common;
using uDPI.Core;

namespace uDPI.UI
{
    /* Class that inherits from UserControl and IControlFactory interface for generating controls.*/
    public class ControlFactory : UserControl, IControlFactory
    {

        /** Object of ILogger interface for variable of type ILogger interface */
        protected ILogger _Log = null;


        /** Initializes the Logging */
        public ControlFactory(ILogger log)
        {
            _Log = log;
        }

        /** Virtual function to select the DataTemplate on input parameter as ControlDefinition */
        protected virtual DataTemplate SelectTemplate(ControlDefinition ctrlDefinition)
        {
            DataTemplate template = null;

            if (ctrlDefinition == null)
            {
                _Log.Error("ControlFactory::SelectTemplate: Failed to get the Data Template. Control definition is Null or Empty.", LogType.Application);
                return template;
            }

            // TypeOf is the resource key, so the merged dictionary needs a DataTemplate under that
            // exact key.
            if (string.IsNullOrEmpty(ctrlDefinition.TypeOf))
            {
                _Log.Error("ControlFactory::SelectTemplate: Failed to get the Data Template. Control definition doesn't have resource definition.", LogType.Application);
            }
            else
            {
                // FindResource searches this control's Resources, including dictionaries merged by
                // Initialize, then outward. It throws ResourceReferenceKeyNotFoundException when
                // the key is absent, which is caught and logged so that null is returned.
                try
                {
                    //Gets resource from control dictionary
                    object resource = FindResource(ctrlDefinition.TypeOf);

                    // A resource of another type stored under the key gives null through the as
                    // cast.
                    if (resource != null)
                    {
                        //Returns template of the resource is data template available.
                        //Note that datatemplate cannot be derived from other data types.
                        template = resource as DataTemplate;
                    }
                }
                catch (ResourceReferenceKeyNotFoundException e)
                {
                    _Log.Error(string.Format("ControlFactory::SelectTemplate:Failed to get the Data Template. Resource Key {0} not found. \n Detailed information \n {1}", ctrlDefinition.TypeOf, e.Message), LogType.Application);
                }
            }

            return template;
        }

        /** Creates the widget for the device  */
        public IWidget CreateWidget(IClientDevice device, ControlDefinition controlDefinition, OperationMode operationMode)
        {
            if (controlDefinition == null)
            {
                _Log.Error("ControlFactory :: CreateWidget: DataTemplate is not found. controlDefinition is NUll.", LogType.Application);
                return null;
            }


            DataTemplate template = SelectTemplate(controlDefinition);

            if (template == null)
            {
                // Debug.Assert only fires in debug builds; release builds just log and return
                // null.
                Debug.Assert(false);
                _Log.Error(string.Format("ControlFactory::CreateWidget: DataTemplate is not found. Name = {0}, Type = {1}", controlDefinition.Name, controlDefinition.TypeOf), LogType.Application);
                return null;
            }

            //Load the content from the template.
            UIElement widgetElement = template.LoadContent() as UIElement;

            if (widgetElement == null)
            {
                Debug.Assert(false);
                _Log.Error(string.Format("ControlFactory::CreateWidget:Failed to load DataTemplate. Name = {0}, Type = {1}", controlDefinition.Name, controlDefinition.TypeOf), LogType.Application);
                return null;
            }

            // The template's root must implement IControl, and the same object is then used as an
            // IWidget.
            if ((widgetElement is IControl) == true)
            {
                IControl control = widgetElement as IControl;

                // Definition, Device and Mode are all set before widget.Initialize runs.
                control.Definition = controlDefinition;


                control.Device = device;

                IWidget widget = widgetElement as IWidget;
                widget.Mode = operationMode;

                widget.Initialize();

                // The device registers the control's Controller, read only after Initialize has
                // run.
                device.AddWidget(control.Controller);

                return widget;
            }
            else
            {
                Debug.Assert(false);
                _Log.Error(string.Format("ControlFactory::CreateWidget:Control is not a IControl: Name = {0}, type = {1}", controlDefinition.Name, controlDefinition.TypeOf), LogType.Application);
                return null;
            }
        }

        /** Virtual function to apply the enable rule for the Control on an input parameter IControl */
        public virtual void ApplyEnableRule(IControl control)
        {
            // A null control or definition only triggers a debug assertion; in release builds the
            // call does nothing. Being virtual, the rule can be replaced in a derived factory.
            if (control == null)
                Debug.Assert(false, "DPI Control is null");
            else if (control.Definition == null)
                Debug.Assert(false, "DPI Control is null");
            else
            {
                // The definition's Enabled value is the starting point, and an observer device
                // overrides it: Enabled true with IsObserver true ends as false.
                control.Enabled = control.Definition.Enabled;
                if (control.Device != null)
                {
                    if (control.Device.IsObserver == true)
                    {
                        control.Enabled = false;
                    }
                }
            }
        }

        /** Function to apply the visible rule for the Control on an input parameter IControl */
        public void ApplyVisibleRule(IControl DPIControl)
        {
            // Visibility is copied straight from the definition with no device check; null input
            // only asserts in debug builds.
            if (DPIControl == null)
                Debug.Assert(false, "DPI Control is null");
            else if (DPIControl.Definition == null)
                Debug.Assert(false, "DPI Control is null");
            else
                DPIControl.Visible = DPIControl.Definition.Visible;

            return;
        }

        /** Function to Create the Control on input parameters IWidgetController and ControlDefinition */
        public IControl CreateControl(IWidgetController widget, ControlDefinition controlDefinition)
        {
            IControl control = null;

            // The template is chosen by the definition's TypeOf, just as in CreateWidget.
            DataTemplate template = SelectTemplate(controlDefinition);

            if (template == null)
            {
                Debug.Assert(false);
                _Log.Error(string.Format("DataTemplate is not found. Name = {0}, Type = {1}", controlDefinition.Name, controlDefinition.TypeOf), LogType.Application);
                return control;
            }

            control = template.LoadContent() as IControl;

            //if template load is not succeessful log error but don't terminate the program.

            if (control == null)
            {
                Debug.Assert(false);
                _Log.Error(string.Format("Failed to load DataTemplate. Name = {0}, Type = {1}", controlDefinition.Name, controlDefinition.TypeOf), LogType.Application);
                return control;
            }

            // Local tab navigation scopes the tab indexes of the control's descendants to this
            // control.
            if ((control is UIElement) == true)
            {
                //Set tab navigation mode for all child elements to local.
                KeyboardNavigation.SetTabNavigation((control as UIElement), KeyboardNavigationMode.Local);
            }

            // All wiring happens before control.Initialize, and the rules are applied after it, so
            // the definition and the observer rule have the last word over Enabled and Visible.
            control.Definition = controlDefinition;
            control.Controller = widget;
            control.Device = widget.Device;
            control.Logger = _Log;

            control.Initialize();

            ApplyEnableRule(control);
            ApplyVisibleRule(control);

            // Registration with the widget controller comes last, after the control is fully set
            // up.
            widget.AddControl(control);

            return control;
        }

        /** Function to Initialize the control resource dictionary  */
        public bool Initialize(IDPIPackage package, string ctrlDictionaryPath)
        {        
            // Returns true only when the stream was found and its dictionary merged.
            bool result = false;

            if (package == null)
            {
                _Log.Error("DeviceControlFactory:: Initialize:Failed to load Resource Dictionary file. DPI Package pointer is null", LogType.Application);
                return result;
            }

            if (string.IsNullOrEmpty(ctrlDictionaryPath))
            {
                _Log.Error("DeviceControlFactory:: Initialize:Failed to load Resource Dictionary file. Control Dictionary resource name is null or empty", LogType.Application);
                return result;
            }

            // The using block disposes the stream even if XamlReader.Load throws. A load exception
            // is not caught here and reaches the caller.
            using (Stream resPackageStream = package.GetFileStream(ctrlDictionaryPath))
            {
                if (resPackageStream != null)
                {
                    // The cast requires the XAML root to be a ResourceDictionary. Add appends to
                    // MergedDictionaries, so repeated calls combine several dictionaries, and on
                    // duplicate keys the one merged last wins.
                    ResourceDictionary resDict = (ResourceDictionary)XamlReader.Load(resPackageStream);
                    this.Resources.MergedDictionaries.Add(resDict);
                    result = true;
                    resPackageStream.Close();
                }
                else
                {
                    _Log.Error(string.Format("DeviceControlFactory:: Initialize:Failed to load Control Dictionary file {0} , UI May not load properly.", ctrlDictionaryPath), LogType.Application);
                }
            }

            return result;
        }
    }//End of Class
}//End of namespace
