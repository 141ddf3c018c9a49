/*
 * Adds typed lookups to the Configuration base. Widget definitions come from the widgetSection
 * section and menu groups from navigationSection, each found by element name and cast to its
 * definition type. When a section, name or matching element is missing, an error is logged and
 * null is returned.
 */
using uDPI.Log;
using uDPI.Common;
using uDPI.Util;

using Microsoft.Practices.Unity;

namespace uDPI.Configuration
{
    /** Specialized Configuration data structure. This provide API to access 
      * widget and menu group definition */
    public class UIConfiguration : Configuration
    {
        /** Widget Section name defined as private constant */
        private const string WIDGET_SECTION = "widgetSection";

        /** Navigation Section name defined as private constant */
        private const string NAVIGATION_SECTION = "navigationSection";


        /** Contructor for UIConfiguration with appropriate input paramenter */
        public UIConfiguration(ITypeLoader typeLoader, ILogger logger)
            : base(typeLoader, logger) { }


        /** Gets the Widget definition from widget section on supplied Widget name. */
        public ControlDefinition GetWidgetDefinition(string name)
        {
            ControlDefinition controlDefinition = null;

            // An empty or null name is rejected before any section lookup.
            if (string.IsNullOrEmpty(name))
            {
                _Log.Error("DeviceConfiguration::GetWidgetDefinition: GetWidget Definition is failed. Widget name is Empty or Null", LogType.Application);
                return controlDefinition;
            }

            Section section = GetSection(WIDGET_SECTION);
            if (section == null)
            {
                _Log.Error(string.Format("DeviceConfiguration::GetWidgetDefinition: GetWidget Definition is failed. Unable to find the section {0} in UI Configuration File", WIDGET_SECTION), LogType.Application);
                return controlDefinition;
            }

            // The as cast means an element of another type stored under this name is treated as
            // not found.
            controlDefinition = section.GetElement(name) as ControlDefinition;

            if (controlDefinition == null)
            {
                _Log.Error(string.Format("DeviceConfiguration::GetWidgetDefinition: GetWidget Definition is failed. Unable to find the widget {0} in UI Configuration File", name), LogType.Application);
            }
            return controlDefinition;
        }

        /** Gets the MenuGroup Definition from the navigation section. */
        public MenuGroupDefinition GetMenuGroupDefinition(string name = "MainMenuGroup")
        {
            // Called with no argument, it looks up MainMenuGroup. Unlike GetWidgetDefinition,
            // there is no empty-name check here, so the name goes straight to GetElement.
            MenuGroupDefinition menuGroupDefinition = null;

            Section section = GetSection(NAVIGATION_SECTION);
            if (section == null)
            {
                _Log.Error(string.Format("DeviceConfiguration::GetMenuGroupDefinition: Get MenuGroupDefinition Definition is failed. Unable to find the section {0} in the UI Configuration File", name), LogType.Application);
                return menuGroupDefinition;
            }

            // As with widgets, an element that is not a MenuGroupDefinition yields null.
            menuGroupDefinition = section.GetElement(name) as MenuGroupDefinition;

            if (menuGroupDefinition == null)
            {
                _Log.Error(string.Format("DeviceConfiguration::GetMenuGroupDefinition: Get MenuGroupDefinition Definition is failed. Unable to find the menu group {0} in UI Configuration File", name), LogType.Application);
            }
            return menuGroupDefinition;
        }
    }
}
