/*
 * A ribbon toggle button that acts as a two-state tool. It passes itself as the command parameter,
 * carries the component type and component it stands for, and unchecks itself when ToolUsed is
 * called.
 */
using System;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using System.Windows;
using System.Windows.Controls.Primitives;
using Fluent;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    public class RFToolToggleButton : global::Fluent.ToggleButton, IRFTwoStateToolItem
    {
        public RFToolToggleButton()
        {
            CommandParameter = this;
        }

        public Type ComponentType
        {
            get { return (Type)this.GetValue(ComponentTypeProperty); }
            set { this.SetValue(ComponentTypeProperty, value); }
        }

        public static readonly DependencyProperty ComponentTypeProperty = DependencyProperty.Register(
            "ComponentType",
            typeof(Type),
            typeof(RFToolToggleButton));

        public void ToolUsed()
        {
            this.IsChecked = false;
        }

        public IDesignComponent Component { get; set; }


        /// <summary>
        /// Hides the nullable base property with a plain bool, so an indeterminate (null) state
        /// reads as false.
        /// </summary>
        public new bool IsChecked
        {
            get 
            {
                return base.IsChecked.GetValueOrDefault();
            }
            set
            {
                base.IsChecked = value;
            }
        }
    }
}
