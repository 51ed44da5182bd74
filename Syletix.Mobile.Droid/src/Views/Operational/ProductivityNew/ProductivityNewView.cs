/*
 * Shows one productivity record for viewing or editing. The activity binds its labels, fields,
 * picker frames and equipment list to ProductivityNewViewModel, and every user action goes back to
 * the view model as a command. CanEdit controls three things: whether the duration field is
 * enabled, whether the equipment search button is visible, and whether the Save menu item is
 * visible. The Save binding fires in OnCreate, before the options menu exists, so its value is
 * kept in a field and applied when the menu is inflated. Leaving the screen with either the
 * hardware back key or the toolbar arrow goes through a yes/no confirmation.
 */
using System.ComponentModel;
using Google.Android.Material.FloatingActionButton;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Acr.UserDialogs;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Droid.Support.Listener;
using Syletix.Mobile.Droid.Support.SwipeTouch;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Views;

namespace Syletix.Mobile.Droid.Views.Operational.ProductivityNew
{
	/// <summary>
	/// The activity handles orientation and screen-size changes itself, so rotating the device does
	/// not recreate it or run OnCreate and its bindings again.
	/// </summary>
	[Activity(Theme = "@style/AppTheme", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class ProductivityNewView : MvxActivity<ProductivityNewViewModel>
	{
		/// <summary>
		/// Holds the latest bound value even while _saveButton is still null, so it can be applied
		/// once the menu is built.
		/// </summary>
		private bool _displaySaveButton;
		private IMenuItem _saveButton;
		public bool DisplaySaveButton
		{
			get => _displaySaveButton;
            set
			{
				_displaySaveButton = value;
				// The null-conditional is needed because the binding can set this property in
				// OnCreate, before OnCreateOptionsMenu has assigned _saveButton.
				_saveButton?.SetVisible(_displaySaveButton);
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// Registers this activity with Acr.UserDialogs, which UserDialogs.Instance needs
			// before OnBackPressed can show its confirm dialog.
			UserDialogs.Init(this);
			Title = ViewModel.Title;
			SetContentView(Resource.Layout.productivity_new);

			var set = this.CreateBindingSet<ProductivityNewView, ProductivityNewViewModel>();
			// Each label binding passes TextSource through the converter named "Language", with
			// the resource key ("Detail" here) as the converter parameter.
			set.Bind(FindViewById<TextView>(Resource.Id.Detail)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Detail");
			set.Bind(FindViewById<TextView>(Resource.Id.GenerationDate)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "GenerationDate");

			set.Bind(FindViewById<TextView>(Resource.Id.CreatedDateTextView)).For(x => x.Text).To(vm => vm.CreatedDate);

			set.Bind(FindViewById<TextView>(Resource.Id.InformantTextViewTitle)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Informant");
			set.Bind(FindViewById<TextView>(Resource.Id.InformantTextView)).For(x => x.Text).To(vm => vm.Petitioner);

			set.Bind(FindViewById<TextView>(Resource.Id.DurationTimeTextView)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "DurationTime");
			set.Bind(FindViewById<TextView>(Resource.Id.DurationTimeTextViewEdit)).For(x => x.Text).To(vm => vm.InactivityTime);
			// The same view is bound twice, text to InactivityTime and Enabled to CanEdit, so a
			// read-only record still shows the duration but cannot change it.
			set.Bind(FindViewById<TextView>(Resource.Id.DurationTimeTextViewEdit)).For(x => x.Enabled).To(vm => vm.CanEdit);
			FindViewById<EditText>(Resource.Id.DurationTimeTextViewEdit).FixDigits();
			set.Bind(FindViewById<TextView>(Resource.Id.TimeUnitTextView)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "TimeUnit");

			// The whole frame is the tap target for the find command. The next binding uses the
			// SelectedTimeCode.Description path, so the label updates once the view model sets a
			// selection.
			set.Bind(FindViewById<RelativeLayout>(Resource.Id.SelectTimeCodeFrame)).For("Click").To(vm => vm.FindTimeCodeCommand);
			set.Bind(FindViewById<TextView>(Resource.Id.SelectTimeCodeTextView)).For(x => x.Text).To(vm => vm.SelectedTimeCode.Description);

			set.Bind(FindViewById<TextView>(Resource.Id.ReasonTextView)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Reason");
			set.Bind(FindViewById<RelativeLayout>(Resource.Id.SelectReasonFrame)).For("Click").To(vm => vm.FindReasonCommand);
			set.Bind(FindViewById<TextView>(Resource.Id.SelectReasonTextView)).For(x => x.Text).To(vm => vm.SelectedStopReason.Description);

			set.Bind(FindViewById<TextView>(Resource.Id.FailureTextView)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Failure");
			set.Bind(FindViewById<RelativeLayout>(Resource.Id.SelectFailureFrame)).For("Click").To(vm => vm.FindFailureCommand);
			set.Bind(FindViewById<TextView>(Resource.Id.SelectFailureTextView)).For(x => x.Text).To(vm => vm.SelectedFailure.Description);

			set.Bind(FindViewById<TextView>(Resource.Id.MovementTextView)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Movement");
			set.Bind(FindViewById<RelativeLayout>(Resource.Id.SelectMovementFrame)).For("Click").To(vm => vm.FindMovementCommand);
			set.Bind(FindViewById<TextView>(Resource.Id.SelectMovementTextView)).For(x => x.Text).To(vm => vm.SelectedMovement.Description);

			set.Bind(FindViewById<TextView>(Resource.Id.Equipments)).For(x => x.Text).To(vm => vm.AssetsLabel);
			set.Bind(FindViewById<TextView>(Resource.Id.Details)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Details");
			set.Bind(FindViewById<TextView>(Resource.Id.ObservationsTextView)).For(x => x.Text).To(vm => vm.Observations);
			// Binds a property of this activity itself, feeding CanEdit into the DisplaySaveButton
			// setter.
			set.Bind(this).For(v => v.DisplaySaveButton).To(vm => vm.CanEdit);
            set.Bind(FindViewById<FloatingActionButton>(Resource.Id.FindEquipments)).For("Visibility").To(vm => vm.CanEdit).WithConversion("Visibility");
            set.Bind(FindViewById<FloatingActionButton>(Resource.Id.FindEquipments)).For("Click").To(vm => vm.FindEquipmentCommand);

            // No binding in the set takes effect until Apply runs.
            set.Apply();

			//declare function delegates
            bool deleteFunction(Core.Infraestructure.Services.Models.IListItem item)
            {
                // With the `as` cast, the command receives null if the swiped item is not an
                // EntityDto.
                ViewModel.RemoveItemCommand.Execute(item as Core.Infraestructure.Services.Models.EntityDto);
                return true;
            }
            void undoFunction(Core.Infraestructure.Services.Models.IListItem item)
            {
                // Undo passes only the item's Id, so the view model must find the removed item by
                // Id.
                ViewModel.UndoCommand.Execute(item.Id);
            }
            var swipeOptions = new SwipeOptions<Core.Infraestructure.Services.Models.EntityDto>
			{
				OnSwipeLeftBackgroundResourceId = Resource.Color.swipeColor,
				OnSwipeLeftDrawableIconId = Resource.Drawable.equips_delete,
				OnSwipeLeft = deleteFunction,
				OnSwipeLeftSnackbarAction = undoFunction
			};
			var itemTouch = FindViewById<MvxRecyclerView>(Resource.Id.EquipmentsRecyclerView);
			// ItemTouchHelper drives swipes on the equipment list through SwipeHelperCallback,
			// which uses the colour, icon and handlers set in swipeOptions.
			var touchHelper = new ItemTouchHelper(new SwipeHelperCallback<Core.Infraestructure.Services.Models.EntityDto>(swipeOptions, itemTouch, null));
			touchHelper.AttachToRecyclerView(itemTouch);

			//Change logo with true arrow
			SupportActionBar.SetHomeButtonEnabled(true);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.Show();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			// _saveButton is first set here, so its visibility is taken from the field that the
			// binding may already have written.
			MenuInflater.Inflate(Resource.Menu.save, menu);
			_saveButton = menu.FindItem(Resource.Id.saveItem);
			_saveButton.SetTitle(AppResources.Save);
			_saveButton.SetVisible(_displaySaveButton);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
            // The framework Home id is the toolbar's up arrow, and it is routed to OnBackPressed
            // so it gets the same confirmation. Returning false leaves any other item unhandled.
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;
                case Resource.Id.saveItem:
                    ViewModel.SaveCommand.Execute();
                    return true;
            }
            return false;
        }

        public override void OnBackPressed()
		{
			// base.OnBackPressed runs only inside OnAction when the user picks Yes. Choosing No
			// simply closes the dialog and keeps the activity open.
			UserDialogs.Instance.Confirm(new ConfirmConfig
			{
				Message = AppResources.WillLoseChangesQuestion,
				OkText = AppResources.Yes,
				CancelText = AppResources.No,
				OnAction = (result) => { if (result) base.OnBackPressed(); }
			});
		}
	}
}
