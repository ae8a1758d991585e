/*
 * Code-behind for a WPF control that edits a document's header fields and its line items. The
 * constructor saves the rows laid out in XAML once in _listItems, and ReorderFields rebuilds
 * TheList from them in the order that the bound BelegSortableModel's WorkflowItem gives. OCR
 * values go to _focusedElement, which the got-focus handlers keep current, after regex parsing
 * that depends on the kind of field. Keyboard navigation happens on key up: it moves focus between
 * rows, skips rows that are hidden, disabled or read-only, and passes focus to the line-item grid
 * at either end when line items are in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Vallalia;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using vallalia.workflow3.ui.Models;
using vallalia.workflow3.ui.Ocr;
using Workflow = Vallalia.Workflow;

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
	/// <summary>
	/// Interaktionslogik für BelegSortableControl.xaml
	/// </summary>
	internal sealed partial class BelegSortableControl
	{
		/// <summary>
		/// Any change of the value, true or false, calls FocusFirst through OnExpanded.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(nameof(IsExpanded),
																									typeof( bool ), typeof( BelegSortableControl ),
																									new PropertyMetadata( false, OnExpanded ) );

		/// <summary>
		/// A change rebuilds the row order, because the fields shown can depend on how line items
		/// are used.
		/// </summary>
		public static readonly DependencyProperty BelegPositionenVerwendungProperty = DependencyProperty.Register(nameof(BelegPositionenVerwendung),
																													typeof(BelegPositionenVerwendung), typeof( BelegSortableControl ),
																													new PropertyMetadata(BelegPositionenVerwendung.None, 
																														(o, args) =>
																														{
																															if (o is BelegSortableControl beleg)
																																beleg.ReorderFields();
																														}));

		/// <summary>
		/// Matches optional dot-separated thousand groups, then digits, then an optional comma with
		/// exactly two decimals. For example, "1.234,56" gives v = "1.234,56". The value is later
		/// read with decimal.TryParse in the current culture.
		/// </summary>
		private static readonly Regex CurrencyRegex = new Regex("(?<v>(?:\\d+\\.){0,}(?:\\d+)(?:,\\d{2}){0,1})", RegexOptions.Compiled);
		/// <summary>
		/// Same as CurrencyRegex, but any number of digits may follow the comma, so quantities such
		/// as "2,125" match.
		/// </summary>
		private static readonly Regex DecimalRegex = new Regex("(?<v>(?:\\d+\\.){0,}(?:\\d+)(?:,\\d+){0,1})", RegexOptions.Compiled);
		/// <summary>
		/// Day of one or two digits, preceded by the start or by a non-digit. Then comes either a
		/// separator, a numeric month and a separator (any single character each), or an optional
		/// dot and a month name of 3 to 9 letters. Last is the year, with an optional "20" prefix.
		/// For example, "3.11.24" gives d=3, m=11, y=24.
		/// </summary>
		private static readonly Regex DateRegex = new Regex(@"(?:^|\D)(?<d>\d{1,2})(?:(?:.(?<m>\d{1,2}).)|(?:\.{0,1}(?<m>[ADFJMNOSabceghiklmnoprstuvyzä]{3,9})))(?<y>(?:20){0,1}\d{1,2})", RegexOptions.Compiled);

		/// <summary>
		/// Registered as an attached property but read and written through the LabelWidth wrapper;
		/// NaN is its default.
		/// </summary>
		private static readonly DependencyProperty LabelWidthProperty = DependencyProperty.RegisterAttached("LabelWidth",
																											typeof( double ), typeof( BelegSortableControl ),
																											new FrameworkPropertyMetadata( double.NaN )
																											{
																												DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
																											} );

		/// <summary>
		/// The amount box inside the row Grid tagged "Betrag"; null if that row has no such box.
		/// </summary>
		private readonly BetragTextBox _betrag;
		/// <summary>
		/// Every row in its XAML order, saved before any reordering; ReorderFields clears
		/// TheList.Children and re-adds rows only from this list.
		/// </summary>
		private readonly List<FrameworkElement> _listItems;
		/// <summary>
		/// The last text input that received focus; it is not cleared when focus leaves, so OCR
		/// values still go there.
		/// </summary>
		private ITextInput _focusedElement;
		/// <summary>
		/// Guards ReorderFields against re-entry while it clears and refills the children.
		/// </summary>
		private bool reordering;

		#region Construction

		public BelegSortableControl()
		{
			InitializeComponent();

			DataContextChanged += BelegSortableControl_DataContextChanged;

			_listItems = TheList.Children.OfType<FrameworkElement>().ToList();
			// Must run before the tag loop below, because it compares the row Tag as the string
			// "Betrag" before that Tag is replaced by an enum.
			_betrag = TheList.Children.OfType<Grid>().FirstOrDefault(g=>g.Tag?.ToString()=="Betrag")?.FindChild<BetragTextBox>();
			foreach (var child in _listItems)
			{
				var fieldTag = child.Tag as string;
				// Every row ends up with a BelegFeld Tag, using NoField when the tag is missing or
				// can't be parsed, because ReorderFields casts Tag to BelegFeld without checking.
				child.Tag = !string.IsNullOrEmpty(fieldTag) && Enum.TryParse(fieldTag, out Workflow.BelegFeld f)
					? f
					: Workflow.BelegFeld.NoField;
			}

			TheList.PreviewKeyUp+=TheListOnPreviewKeyUp;
			TheList.PreviewKeyDown+=TheListOnPreviewKeyDown;
		}

		#endregion

		#region Properties
		[System.ComponentModel.TypeConverter(typeof(LengthConverter))]
		public double LabelWidth
		{
			get => (double)GetValue(LabelWidthProperty);
			set => SetValue(LabelWidthProperty, value);
		}

		public bool IsExpanded
		{
			get => (bool) GetValue( IsExpandedProperty );
			set => SetValue( IsExpandedProperty, value );
		}

		public BelegPositionenVerwendung BelegPositionenVerwendung
		{
			get => (BelegPositionenVerwendung)GetValue(BelegPositionenVerwendungProperty);
			set {SetValue(BelegPositionenVerwendungProperty, value);
					}
		}

		private static void OnExpanded( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs )
		{
			if( dependencyObject is BelegSortableControl control )
				control.FocusFirst();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Moves the weak MandantSettingsModel handler and the model's Control back-reference from
		/// the old model to the new one, then builds the field order for the new model.
		/// </summary>
		private void BelegSortableControl_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
		{
			if( e.OldValue is BelegSortableModel oldModel )
			{
				System.ComponentModel.PropertyChangedEventManager.RemoveHandler( oldModel.WorkflowItem, OnMandantSettingsChanged, nameof(BelegSortableModel.MandantSettingsModel) );
				oldModel.Control = null;
			}
			if( !( e.NewValue is BelegSortableModel newModel ) )
				return;

			System.ComponentModel.PropertyChangedEventManager.AddHandler( newModel.WorkflowItem, OnMandantSettingsChanged, nameof(BelegSortableModel.MandantSettingsModel) );
			newModel.Control = this;
			ReorderFields();
		}

		/// <summary>
		/// fügt einen OCR Wert ein
		/// </summary>
		/// <param name="value"></param>
		internal void SetExternalValue( IOcrValue value )
		{
			// Values arriving while the control is hidden are dropped; otherwise the host window
			// is activated before writing.
			if( !IsVisible )
				return;
			this.GetParent<Window>()?.Activate();

			var target = _focusedElement;
			if( target == null )
				return;
			// Typed decimal and DateTime values go straight to matching boxes. Other values are
			// read as strings, and after each successful write FocusNext moves on.
			switch( target )
			{
				case BetragTextBox targetDecimal when value.ValueType == typeof( decimal ):
					targetDecimal.Value = value.GetValue<decimal>();
					FocusNext();
					break;
				case DatumTextBox targetDate when value.ValueType == typeof( DateTime ):
					targetDate.Value = value.GetValue<DateTime>();
					FocusNext();
					break;
				default:
					var ocrValue = value.GetValue<string>();
					// A document number is accepted only by an input whose own Tag is the string
					// "Beleg".
					if( value.OcrValueType == OcrValueTypes.Belegnr &&
						( target.Tag as string )?.Equals( "Beleg", StringComparison.InvariantCultureIgnoreCase ) == true )
					{
						target.Text = ocrValue;
						FocusNext();
						break;
					}

					// Typed OCR values that matched no case above are ignored; only Other values
					// go on to the parsers.
					if( value.OcrValueType != OcrValueTypes.Other )
						break;
					// Each overload returns false when the cast gives null, so the first overload
					// whose box type matches the target decides.
					if( TrySetValue( target as BetragTextBox, ocrValue ) )
					{
						FocusNext();
						break;
					}

					if( TrySetValue( target as MengeTextBox, ocrValue ) )
					{
						FocusNext();
						break;
					}

					if( TrySetValue( target as DatumTextBox, ocrValue ) )
					{
						FocusNext();
						break;
					}
					// A MaxLength of 0, or a target that is no TextBoxExt, means no length limit
					// is applied.
					if( TrySetValue( target as TextBoxExt, (target as TextBoxExt)?.MaxLength ?? 0, ocrValue ) )
					{
						FocusNext();
						break;
					}
					break;
			}
		}

		private static bool TrySetValue( BetragTextBox box, string ocrValue )
		{
			if( box == null )
				return false;

			// Spaces are removed first and exactly one match is required. For example, "Total
			// 12,50" becomes "Total12,50", which has one match, while "12,50/3" has two and is
			// rejected.
			var matches = CurrencyRegex.Matches( ocrValue.Replace( " ", "" ) );
			if( matches.Count != 1 )
				return false;

			if( !decimal.TryParse( matches[0].Groups["v"].Value, out var d ) )
				return false;
			box.SetValue( BetragTextBox.ValueProperty, d );
			return true;
		}
		private static bool TrySetValue( MengeTextBox box, string ocrValue )
		{
			if( box == null )
				return false;

			var matches = DecimalRegex.Matches( ocrValue.Replace( " ", "" ) );
			if( matches.Count != 1 )
				return false;

			if( !decimal.TryParse( matches[0].Groups["v"].Value, out var d ) )
				return false;
			box.SetValue( MengeTextBox.ValueProperty, d );
			return true;

		}
		private static bool TrySetValue( DatumTextBox box, string ocrValue )
		{
			if( box == null )
				return false;

			// For example, "1. Mär 24" becomes "1.Mär24", giving d=1, m="Mär", y=24.
			var matches = DateRegex.Matches( ocrValue.Replace( " ", "" ) );
			if( matches.Count != 1 )
				return false;

			if( !int.TryParse( matches[0].Groups["d"].Value, out var day ) )
				return false;
			if( !int.TryParse( matches[0].Groups["y"].Value, out var year ) )
				return false;
			// A non-numeric month is looked up by name through ToMonthNumber, where 0 means not
			// recognised.
			if( !int.TryParse( matches[0].Groups["m"].Value, out var month ) )
				if( ( month = matches[0].Groups["m"].Value.ToMonthNumber() ) == 0 )
					return false;

			// Two-digit years are put in the 2000s, so 24 gives 2024. Impossible dates such as
			// 31.02 make the DateTime constructor throw, which is turned into false.
			try
			{
				box.SetValue( DatumTextBox.ValueProperty, new DateTime( year < 100 ? year + 2000 : year, month, day ) );
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Trims the value, then rejects it when it is longer than maxLength, or when it contains a
		/// line break and the box does not wrap.
		/// </summary>
		private static bool TrySetValue( TextBoxExt box, int maxLength, string ocrValue )
		{
			if( box == null )
				return false;

			ocrValue = ocrValue?.Trim() ?? "";
			if( maxLength > 0 && ocrValue.Length > maxLength )
				return false;
			if( box.TextWrapping == System.Windows.TextWrapping.NoWrap )
			{
				if( ocrValue.Contains( "\r" ) || ocrValue.Contains( "\n" ) )
					return false;
			}
			box.SetValue( TextBox.TextProperty, ocrValue );
			return true;
		}

		private void OnMandantSettingsChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			ReorderFields();
		}

		/// <summary>
		/// Does nothing without a BelegSortableModel. Rows are placed from grid row 1 onward in
		/// GetKopfFields order; fields with no row, and repeated fields, are skipped, and rows not
		/// listed are left out.
		/// </summary>
		private void ReorderFields()
		{
			if( !( DataContext is BelegSortableModel bel ) )
				return;

			if( reordering )
				return;

			reordering = true;
			try
			{
				TheList.Children.Clear();
				var row = 1;
				foreach( var field in bel.WorkflowItem.GetKopfFields() )
				{
					var element = _listItems.Find( i => (Workflow.BelegFeld)i.Tag == field );
					if( element == null )
						continue;
					if( TheList.Children.Contains( element ) )
						continue;
					TheList.Children.Add( element );
					Grid.SetRow( element, row++ );
				}
				FocusFirst();
			}
			finally
			{
				reordering = false;
			}
		}

		/// <summary>
		/// wir fangen hiermit Tab ab
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TheListOnPreviewKeyDown( object sender, KeyEventArgs e )
		{
			// Stops the default Tab navigation; TheListOnPreviewKeyUp moves focus itself.
			if (e.Key==Key.Tab)
				e.Handled=true;
		}

		/// <summary>
		/// im preview ist für den textbox noch keine Änderung
		/// im eventhandler für das keyUp ist der Text der Textbox schon geändert
		/// als Behelf wenn shift gedrückt ist: -1 bei den keys Return,Tab
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TheListOnPreviewKeyUp( object sender, KeyEventArgs e )
		{
			if( e.IsRepeat )
				return;

			// Only Return, Tab, Up, Down and Ctrl+Home/End navigate; all other keys keep their
			// normal behaviour.
			if( e.Key != Key.Return && e.Key != Key.Return && e.Key != Key.Tab &&
				e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Home && e.Key != Key.End )
				return;
			if(( e.Key==Key.Home || e.Key==Key.End ) && !(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) ))
			return;


			var target = Keyboard.FocusedElement as ITextInput;
			// In a wrapping input, Ctrl+Return inserts CRLF and Ctrl+Tab inserts a tab at the
			// caret. Other Ctrl keys are consumed there, and plain arrows stay in the text.
			if( target != null && target.TextWrapping != TextWrapping.NoWrap )
			{
				if(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
				{
					var selectionStart =  target.SelectionStart;
					if( e.Key == Key.Return || e.Key == Key.Return )
					{
						target.Text = target.Text.Insert(selectionStart,"\r\n");
						target.SelectionStart = selectionStart+2;
					}
					else if( e.Key == Key.Tab )
					{
						target.Text = target.Text.Insert(selectionStart,"\t");
						target.SelectionStart = selectionStart+1;
						e.Handled= true;
						return;
					}

					e.Handled = true;
					return;
				}

				// bei Zeilenumbruch nur die ctrl+ Varianten
				if( e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Home || e.Key == Key.End )
					return;
			}

			// End and Up give -1, Home and Down give +1, and Return or Tab give -1 with Shift,
			// otherwise +1. For End and Home this is the direction used to skip rows from the last
			// or first row.
			var direction = ( e.Key == Key.End || e.Key == Key.Up )
				? -1
				: e.Key == Key.Home || e.Key == Key.Down
					? +1
					: Keyboard.IsKeyDown( Key.LeftShift ) || Keyboard.IsKeyDown( Key.RightShift ) ? -1 : +1;

			// In auto-complete controls focus sits on a templated inner box, so the outer control
			// is used to find the row.
			var currentFocused = Keyboard.FocusedElement as FrameworkElement;
			var templatedParent = currentFocused?.TemplatedParent;
			var elem = templatedParent as AutoCompleteTextbox as Control ??
						templatedParent as AutoSuggestionTextBox as Control ??
						templatedParent as AutoCompletionTextBox;

			if( elem != null )
			{
				// bei geöffnetem Popup bleibt die Taste beim Popup
				if( ( elem as dynamic ).IsPopupOpen )
					return;
				currentFocused = elem;
			}

			if( elem == null && target != null && ( !target.IsValueValid || target.IsInvalid ) )
			{
				// bei ungültigem Wert bleibt der Fokus im Feld
				e.Handled = true;
				return;
			}
			// The row is the nearest Grid around the focused element, which is expected to be a
			// child of TheList.
			var row = currentFocused?.GetParent<Grid>();
			if( row == null )
				return;

			int? nextIndex;
			switch( e.Key )
			{
				case Key.End:
					nextIndex = TheList.Children.Count-1;
					break;
				case Key.Home:
					nextIndex = 0;
					break; 
				default:
					// For example, with 5 rows, Down on row 4 gives 5, which WrapIndex turns into
					// 0 or into a jump to the line items.
					nextIndex = WrapIndex( TheList.Children.IndexOf( row ) + direction );
					break;
			}
			// Hidden, disabled and read-only rows are skipped. If every row is skipped, the search
			// stops after one full pass. With line items in use, the search instead leaves the
			// list for the position grid once it passes an end, and WrapIndex returns null.
			var skipped = 0;
			while( nextIndex.HasValue && ( TheList.Children[nextIndex.Value].Visibility != Visibility.Visible ||
											TheList.Children[nextIndex.Value].IsTextInputChildDisabled() || TheList.Children[nextIndex.Value].IsTextInputChildReadonly() ||
											TheList.Children[nextIndex.Value].IsChildDisabled<CheckBox>() ) )
			{
				if( ++skipped > TheList.Children.Count )
				{
					nextIndex = null;
					break;
				}
				nextIndex = WrapIndex( nextIndex + direction );
			}

			// No row could take focus, or focus went to the line items, so the key is consumed.
			if( !nextIndex.HasValue )
			{
				e.Handled = true;
				return;
			}

			// Zeilenwechsel abfangen
			if( TheList.Children[nextIndex.Value].FocusFirst<TextBoxExt>() || TheList.Children[nextIndex.Value].FocusFirst<CheckBox>() )
				e.Handled = true;
		}

		private static void FocusNext()
		{
			// Moves on by sending a Tab key instead of working out the next row itself.
			Utilities.Send( Key.Tab );
		}

		/// <summary>
		/// Null stays null. When line items are used and exist, passing the end selects the first
		/// position, and passing the start selects the last, and PosBetrag gets focus with null
		/// returned. Otherwise the index wraps: Count gives 0 and -1 gives Count-1.
		/// </summary>
		private int? WrapIndex( int? index )
		{
			if( !index.HasValue )
				return null;

			if (this.DataContext is BelegSortableModel belegListen &&
				belegListen.BelegPositionenVerwendung != BelegPositionenVerwendung.None &&
				belegListen.Positions.Count > 0)
			{
				//positionenliste
				if (index >= TheList.Children.Count)
				{
					belegListen.CurrentPos = belegListen.Positions[0];
					PosBetrag.Focus();
					return null;
				}
				if (index < 0)
				{
					belegListen.CurrentPos = belegListen.Positions[belegListen.Positions.Count-1];
					PosBetrag.Focus();
					return null;
				}


			}


			if( index >= TheList.Children.Count )
				return 0;
			return index < 0 ? TheList.Children.Count - 1 : index;
		}

		internal void FocusFirst()
		{
			// Runs deferred at ApplicationIdle, so rows added by ReorderFields or shown by
			// expanding are in place; it tries a text box first, then a check box.
			Dispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action( () =>
																											{
																												if( !TheList.FocusFirst<TextBoxExt>() )
																													TheList.FocusFirst<CheckBox>();
																											} ) );
		}

		public void FocusBetrag()
		{
			_betrag?.Focus();
		}

		public void FocusPosBetrag()
		{
			PosBetrag.Focus();
		}

		#endregion

		#region Event-Handling

		private void BelegFeldGotFocus( object sender, RoutedEventArgs e )
		{
			_focusedElement = sender as ITextInput;
		}

		private void BelegFeldGotKeyboardFocus( object sender, KeyboardFocusChangedEventArgs e )
		{
			_focusedElement = sender as ITextInput;
		}
		#endregion

		private void PositionenOnKeyUp( object sender, KeyEventArgs e )
		{
			// The model decides whether the key is handled; without a model the key is not
			// handled.
			e.Handled = ((DataContext as BelegSortableModel)?.OnPositionenKeyUp(e.Key))??false;
		}

		private void CellMouseLeftButtonUp( object sender, MouseButtonEventArgs e )
		{
			// Only Borders with a Tag count as cells; a Tag that can't be parsed as a number is
			// passed on as a null column.
			if(!(sender is Border border && border.Tag != null))
				return;

			var belegModel = DataContext as BelegSortableModel;
			var bel = border.DataContext as BelegPosition;

			if (belegModel == null)
				return;

			belegModel.PositionCellMouseLeftButtonUp(bel, int.TryParse(border.Tag as string,out var i) ? i : (int?)null, e, SelectFieldAction);
		}

		private void SelectFieldAction(Workflow.BelegFeld feld)
		{
			// Any field without its own line-item input falls back to the amount box.
			switch (feld)
			{
				case Workflow.BelegFeld.GKto:
					PosGkonto.Focus();
					break;

				case Workflow.BelegFeld.ErfassungsText:
					PosErfassungsText.Focus();
					break;

				case Workflow.BelegFeld.Kostenstelle:
					PosKostenstelle.Focus();
					break;

				case Workflow.BelegFeld.Kostenträger:
					PosKostentraeger.Focus();
					break;

				case Workflow.BelegFeld.Steuerschluessel:
					PosSteuerschluessel.Focus();
					break;

				default:
					PosBetrag.Focus();
					break;
			}
		}

		/// <summary>
		///     Verlangt den Fokus für das DataGrid so dass der Textbox blured wird
		///     Gibt das zuvor fokussierte Element zurück
		/// </summary>

		public FrameworkElement Blurr()
		{
			// Uses the window's focus scope, or this control when it has no window. If nothing is
			// focused, focus is left alone and null is returned.
			var wnd = Window.GetWindow(this) ?? ( DependencyObject ) this;
			var focusedElement = FocusManager.GetFocusedElement(wnd) as FrameworkElement;
			if (focusedElement == null)
				return null;

			// PositionsGrid is made focusable only long enough to take focus away from the text
			// box, then reset.
			PositionsGrid.Focusable = true;
			PositionsGrid.Focus();
			PositionsGrid.Focusable = false;
			return focusedElement;
		}

		public void FocusNextField()
		{
			// Feeds a made-up Return key event straight to the key-up handler, so this moves focus
			// like releasing Return. A held Shift still reverses the direction, and the empty
			// HwndSource is disposed afterwards.
			using( var source = new HwndSource(0,0,0,0,0,"",IntPtr.Zero) )
				TheListOnPreviewKeyUp(this, new KeyEventArgs(Keyboard.PrimaryDevice, source,0,Key.Return){RoutedEvent = Keyboard.KeyDownEvent});
		}
	}
}
