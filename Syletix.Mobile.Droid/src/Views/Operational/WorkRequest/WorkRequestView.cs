/*
 * An Android fragment that shows a work request form inside a tabbed host and binds each fixed
 * field row to WorkRequestViewModel through one MvvmCross binding set. The view model's
 * Initialized flag is bound back into this fragment, and its setter shows or hides the save and
 * authorize menu items and builds the custom field rows. The options menu and that binding can
 * arrive in either order, so both paths check the other's state before touching the menu items.
 * Menu taps are forwarded to the view model's save and authorize commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Syletix.Mobile.Core.Infraestructure.Services.Models.CustomField;
using Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration;
using Syletix.Mobile.Core.Infraestructure.Support.Convertes;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Droid.Support.CustomView;

namespace Syletix.Mobile.Droid.Views.Operational.WorkRequest{
	/// <summary>
	/// Places this fragment as a page of the tab layout and view pager hosted by the
	/// WorkRequestRootViewModel activity, with an empty tab title.
	/// </summary>
	[MvxTabLayoutPresentation(
		TabLayoutResourceId = Resource.Id.navigation,
		ViewPagerResourceId = Resource.Id.viewpager,
		Title = "",
		ActivityHostViewModelType = typeof(WorkRequestRootViewModel)
	)]
	public class WorkRequestView : MvxFragment<WorkRequestViewModel>{
		/// <summary>
		/// Null until OnCreateOptionsMenu runs, which may happen after the Initialized binding
		/// first fires, hence the null checks in the setter.
		/// </summary>
		private IMenuItem _saveButton;
		private IMenuItem _authButton;
		/// <summary>
		/// Kept after OnCreateView so SetCustomFields can find the custom field container later,
		/// when the binding fires.
		/// </summary>
		private View _view;
		private bool _initialized;

		/// <summary>
		/// One-way target of the view model's Initialized property; setting false only stores the
		/// flag, while each set to true syncs the menu items and appends custom field rows to the
		/// container again.
		/// </summary>
		public bool Initialized{
			get => _initialized;
			set{
				_initialized = value;
				if (value) {
					if (_saveButton != null) _saveButton.SetVisible(ViewModel.CanEdit);
					if (_authButton != null) _authButton.SetVisible(ViewModel.ShowAuthorize);
					SetCustomFields();
				}
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState){
			base.OnCreateView(inflater, container, savedInstanceState);
			// Needed so Android calls OnCreateOptionsMenu for this fragment.
			HasOptionsMenu = true;
			_view = this.BindingInflate(Resource.Layout.WorkRequestView, null);
			var set = this.CreateBindingSet<WorkRequestView, WorkRequestViewModel>();
			// Static captions bind to TextSource through the "Language" converter, and the
			// converter parameter ("Detail" here) is the key sent with it.
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblDetail)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Detail");
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblGenerationDateLabel)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "GenerationDate");
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblGenerationDateValue)).For(v => v.Text).To(vm => vm.GenerationDate);
			// The "Visibility" converter turns each boolean Show flag into the row's view
			// visibility, so false hides the row.
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layGenerationDate)).For("Visibility").To(vm => vm.ShowGenerationDate).WithConversion("Visibility");
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblPetitionerLabel)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Petitioner");
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblPetitionerValue)).For(v => v.Text).To(vm => vm.SelectedPetitioner.Description);
			// Tapping the whole row runs the lookup command; the Enabled binding below changes
			// only the value label.
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layPetitioner)).For("Click").To(vm => vm.FindStaffCommand);
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layPetitioner)).For("Visibility").To(vm => vm.ShowPetitioner).WithConversion("Visibility");
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblPetitionerValue)).For(v => v.Enabled).To(vm => vm.CanEditPetitioner);
			// Attendant, asset and project captions come from the view model's Labels object
			// instead of the Language converter.
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblAttendantLabel)).For(v => v.Text).To(vm => vm.Labels.Attendant);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblAttendantValue)).For(v => v.Text).To(vm => vm.SelectedAttendant.Description);
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layAttendant)).For("Click").To(vm => vm.FindAttendantCommand);
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layAttendant)).For("Visibility").To(vm => vm.ShowAttendant).WithConversion("Visibility");
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblAttendantValue)).For(v => v.Enabled).To(vm => vm.CanEditAttendant);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblRequiredDateLabel)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "RequiredDate");
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layRequiredDate)).For("Click").To(vm => vm.OnDatePickerCommand);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblRequiredDate)).For(v => v.Text).To(vm => vm.Date);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblRequiredDate)).For(v => v.Enabled).To(vm => vm.CanEditRequiredDate);
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layRequiredDate)).For("Visibility").To(vm => vm.ShowRequiredDate).WithConversion("Visibility");
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblRequiredHourLabel)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "RequiredHour");
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layRequiredHour)).For("Click").To(vm => vm.OnTimePickerCommand);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblRequiredHour)).For(v => v.Text).To(vm => vm.Time);
			// The hour row reuses CanEditRequiredDate and ShowRequiredDate, so date and hour are
			// always enabled and shown together.
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblRequiredHour)).For(v => v.Enabled).To(vm => vm.CanEditRequiredDate);
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layRequiredHour)).For("Visibility").To(vm => vm.ShowRequiredDate).WithConversion("Visibility");
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblUrgencyLevelLabel)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "UrgencyLevel");
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layUrgencyLevel)).For("Click").To(vm => vm.FindUrgencyCommand);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblUrgencyLevel)).For(v => v.Text).To(vm => vm.SelectedUrgency.Description);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblUrgencyLevel)).For(v => v.Enabled).To(vm => vm.CanEditUrgencyLevel);
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layUrgencyLevel)).For("Visibility").To(vm => vm.ShowUrgencyLevel).WithConversion("Visibility");
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layAsset)).For("Click").To(vm => vm.FindEquipmentCommand);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblAssetLabel)).For(v => v.Text).To(vm => vm.Labels.Asset);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblAssetValue)).For(v => v.Text).To(vm => vm.SelectedAsset.Description);
			// The asset value follows the general CanEdit flag rather than a field-specific one.
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblAssetValue)).For(v => v.Enabled).To(vm => vm.CanEdit);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblAssetStop)).For(v => v.Text).To(vm => vm.AssetStopLabel);
			// The asset stop row and its separator share ShowAssetStop, so they appear and
			// disappear together.
			set.Bind(_view.FindViewById<LinearLayout>(Resource.Id.layAssetStop)).For("Visibility").To(vm => vm.ShowAssetStop).WithConversion("Visibility");
			set.Bind(_view.FindViewById<LinearLayout>(Resource.Id.laySeparatorAssetStop)).For("Visibility").To(vm => vm.ShowAssetStop).WithConversion("Visibility");

			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblOdometerValueLabel)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "OdometerValue");
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layOdometerValue)).For("Visibility").To(vm => vm.ShowOdometerValue).WithConversion("Visibility");
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblOdometerValue)).For(v => v.Text).To(vm => vm.OdometerValue);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblOdometerValue)).For(v => v.Enabled).To(vm => vm.CanEditOdometerValue);

			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layProject)).For("Click").To(vm => vm.FindProjectCommand);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblProject)).For(v => v.Text).To(vm => vm.SelectedProject.Description);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblProjectLabel)).For(v => v.Text).To(vm => vm.Labels.Project);
			set.Bind(_view.FindViewById<TextView>(Resource.Id.lblProject)).For(v => v.Enabled).To(vm => vm.CanEditProject);
			set.Bind(_view.FindViewById<RelativeLayout>(Resource.Id.layProject)).For("Visibility").To(vm => vm.ShowProject).WithConversion("Visibility");
			// Each project separator has its own flag, independent of ShowProject.
			set.Bind(_view.FindViewById<View>(Resource.Id.separatorProject1)).For("Visibility").To(vm => vm.ShowProjectSeparator1).WithConversion("Visibility");
			set.Bind(_view.FindViewById<View>(Resource.Id.separatorProject2)).For("Visibility").To(vm => vm.ShowProjectSeparator2).WithConversion("Visibility");

			// This binding drives the Initialized setter and so the custom field build; _view is
			// assigned above so it is ready if the value is pushed as soon as the set is applied.
			set.Bind(this).For(v => v.Initialized).To(vm => vm.Initialized);
			// No binding in the set takes effect until Apply.
			set.Apply();

			((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
			((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			((AppCompatActivity)Activity).SupportActionBar.Show();
			return _view;
		}

		/// <summary>
		/// Walks FieldConfiguration in order, keeping only entries that have a CustomField and
		/// CanView, and for each builds a CustomViewWrapper row, adds it to the container and binds
		/// its text to the matching CustomFields entry through an inline binding target.
		/// </summary>
		private void SetCustomFields(){
			var layCustom = _view.FindViewById<LinearLayout>(Resource.Id.layCustom);
			var targetBuilder = this.CreateInlineBindingTarget<WorkRequestViewModel>();

			// One-based position of the row being built; with three custom fields all shown, the
			// third row has lastView 3, equal to CustomFields.Count, so it alone is marked last.
			var lastView = 1;
			foreach (var fieldConfiguration in ViewModel.FieldConfiguration.Where(f => f.CustomField != null && f.CanView)) {
				// First throws if no custom field has Field equal to the configuration's
				// CustomField value; with duplicates the first match wins, and its index is reused
				// in the binding paths and actions.
				var fieldIndex = ViewModel.CustomFields.IndexOf(ViewModel.CustomFields.First(c => c.Field == fieldConfiguration.CustomField.Value));
				// Editable only when both this field's configuration and the whole request allow
				// editing.
				var customViewBuilder = new CustomViewWrapper.Builder(Context)
					.SetType(fieldConfiguration.Type)
					.SetLabel(fieldConfiguration.Label)
					.SetEditable(fieldConfiguration.CanEdit && ViewModel.CanEdit)
					.SetFieldIndex(fieldIndex)
					.SetLastView(lastView == ViewModel.CustomFields.Count);
				// Date and DateTime rows open the date picker on the main action and the time
				// picker on the secondary action, each getting the index the wrapper passes back.
				if (fieldConfiguration.Type == FieldType.Date || fieldConfiguration.Type == FieldType.DateTime) {
					customViewBuilder
						.SetMainAction(index => ViewModel.CustomFieldDatePicker(index))
						.SetSecondaryAction(index => ViewModel.CustomFieldTimePicker(index));
				}
				else if (fieldConfiguration.Type == FieldType.Select || fieldConfiguration.Type == FieldType.SelectMultiple) {
					// Select and SelectMultiple rows open an item lookup on the main action.
					customViewBuilder.SetMainAction(async index => await ViewModel.CustomFieldFindItem(index));
				}
				else if (fieldConfiguration.Type == FieldType.Boolean) {
					// Boolean rows get their starting value once from CustomFields and set it
					// through the two validation actions; they receive no text binding below.
					customViewBuilder
						.SetValue(ViewModel.CustomFields[fieldIndex].Value)
						.SetMainAction(async index => await ViewModel.CustomFieldSetValidation(index, true))
						.SetSecondaryAction(async index => await ViewModel.CustomFieldSetValidation(index, false));
				}
				var customView = customViewBuilder.Build();
				layCustom.AddView(customView.View);

				// Binding paths are built as strings such as "CustomFields[2].Values", so they
				// follow fieldIndex, not the row position.
				if (fieldConfiguration.Type == FieldType.SelectMultiple) {
					// A multiple selection shows its Values list as one text through
					// SplitListToStringValueConverter.
					customView.View.FindViewById<TextView>(customView.TextViewValueId1)
						.Bind(targetBuilder, "Text", $"{nameof(ViewModel.CustomFields)}[{fieldIndex}].Values", new SplitListToStringValueConverter());
				}
				else if (fieldConfiguration.Type == FieldType.Date || fieldConfiguration.Type == FieldType.DateTime) {
					// Date types show two parts, IntermediateValue1 and IntermediateValue2, in two
					// separate text views.
					customView.View.FindViewById<TextView>(customView.TextViewValueId1)
						.Bind(targetBuilder, "Text", $"{nameof(ViewModel.CustomFields)}[{fieldIndex}].IntermediateValue1");
					customView.View.FindViewById<TextView>(customView.TextViewValueId2)
						.Bind(targetBuilder, "Text", $"{nameof(ViewModel.CustomFields)}[{fieldIndex}].IntermediateValue2");
				}
				else if (fieldConfiguration.Type != FieldType.Boolean) {
					// Every remaining non-boolean type shows the plain Value in a single text
					// view.
					customView.View.FindViewById<TextView>(customView.TextViewValueId1)
						.Bind(targetBuilder, "Text", $"{nameof(ViewModel.CustomFields)}[{fieldIndex}].Value");
				}
				++lastView;
			}
			// Requests a redraw of the container after the rows have been added.
			layCustom.Invalidate();
		}

		/// <summary>
		/// Creates the save and authorize items; if the view model is not yet initialized they keep
		/// the menu resource's default visibility until the Initialized setter runs.
		/// </summary>
		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater){
			inflater.Inflate(Resource.Menu.menu_save_authorize, menu);
			_saveButton = menu.FindItem(Resource.Id.action_save);
			_authButton = menu.FindItem(Resource.Id.action_authorize);
			if (ViewModel.Initialized) {
				_saveButton.SetVisible(ViewModel.CanEdit);
				_authButton.SetVisible(ViewModel.ShowAuthorize);
			}
			// Titles come from localized resources and are set again each time the menu is
			// created.
			_saveButton.SetTitle(AppResources.Save);
			_authButton.SetTitle(AppResources.Authorize);
		}

		/// <summary>
		/// Returns true for the two handled items; any other item, such as the home/up button,
		/// returns false so normal handling continues elsewhere.
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem item){
			switch (item.ItemId){
				case Resource.Id.action_save:
					ViewModel.SaveCommand.Execute();
					return true;
				case Resource.Id.action_authorize:
					ViewModel.Authorize.Execute();
					return true;
			}
			return false;
		}
	}
}
