/*
 * Extends the ribbon colour gallery so that a colour the user picks runs a bound command, and
 * disables the gallery while that command cannot run. On Loaded, the colour in SelectedBrush is
 * pushed into the gallery's own selection with a flag raised, so this setup does not fire the
 * command. Later picks go through the selection-changed handler to Command. The enabled state
 * follows the command's CanExecuteChanged event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Fluent;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Controls
{
	public class RFRibbonColorGallery : ColorGallery, ICommandSource
	{
		#region Fields

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(RFRibbonColorGallery), new UIPropertyMetadata(null, new PropertyChangedCallback(OnCommandPropertyChanged)));
		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(Object), typeof(RFRibbonColorGallery), new UIPropertyMetadata(null));
		/// <summary>
		/// SelectedBrush is read only in the Loaded handler, so a value set after loading does not
		/// change the selection.
		/// </summary>
		public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Color?), typeof(RFRibbonColorGallery), new UIPropertyMetadata(null));

		/// <summary>
		/// Raised only while the Loaded handler sets SelectedColor, so those assignments do not
		/// execute the command.
		/// </summary>
		private bool _supressCommand = false;

		#endregion

		#region Constructors

		public RFRibbonColorGallery()
			: base()
		{
			Loaded += OnRFRibbonColorGalleryLoaded;

			this.SelectedColorChanged += OnColorGallerySelectedColorChanged;
		}

		#endregion

		#region Private Methods

		void OnRFRibbonColorGalleryLoaded(object sender, RoutedEventArgs e)
		{
			_supressCommand = true;
			this.SelectedColor = null;
			// With no value, Transparent is selected. A value found in any of the five standard or
			// theme palettes is selected. Any other colour leaves nothing selected; for example, a
			// custom colour that is in none of the palettes ends as null.
			var selected = SelectedBrush;
			if (!selected.HasValue)
				this.SelectedColor = Colors.Transparent;
			else
			{
				var newValue = StandardGradients.Contains(selected.Value) || StandardColors.Contains(selected.Value) || StandardThemeColors.Contains(selected.Value) || ThemeGradients.Contains(selected.Value) || ThemeColors.Contains(selected.Value) ? selected : null;
				this.SelectedColor = newValue;
			}
				
			_supressCommand = false;
		}

		void OnColorGallerySelectedColorChanged(object sender, RoutedEventArgs e)
		{
			if (_supressCommand)
				return;

			var command = this.Command;
			// With no CommandParameter the picked colour itself is passed, and it may be null when
			// the selection is cleared.
			var commandParameter = this.CommandParameter ?? this.SelectedColor;
			if (command != null && command.CanExecute(commandParameter))
				command.Execute(commandParameter);
		}

		#endregion

		#region ICommandSource Members

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		private static void OnCommandPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var item = dependencyObject as RFRibbonColorGallery;
			if (item == null)
				return;

			if (args.OldValue is ICommand oldCommand)
				oldCommand.CanExecuteChanged -= item.OnCanExecuteChanged;

			if (args.NewValue is ICommand newCommand)
			{
				newCommand.CanExecuteChanged += item.OnCanExecuteChanged;
				// Takes the new command's state at once, not only on its next CanExecuteChanged.
				item.IsEnabled = newCommand.CanExecute(item.CommandParameter);
			}
			else
			{
				// A cleared command no longer disables the gallery.
				item.ClearValue(IsEnabledProperty);
			}
		}

		private void OnCanExecuteChanged(object sender, EventArgs e)
		{
			if (this.Command == null)			
				return;

			IsEnabled = Command.CanExecute(CommandParameter);
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		public IInputElement CommandTarget
		{
			get { return this; }
		}

		#endregion

		public Color? SelectedBrush
		{
			get { return (Color?)GetValue(SelectedBrushProperty); }
			set { SetValue(SelectedBrushProperty, value); }
		}
	}
}
