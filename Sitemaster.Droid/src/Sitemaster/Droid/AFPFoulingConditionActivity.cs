/*
 * Lets the user pick a fouling type for an inspection finding and browse sample pictures of it,
 * then passes the choice on to the extent and dispersion screen. OnCreate wires the views, builds
 * the picture lists, loads or creates the finding from the "RowId" extra and fills a grid with
 * fouling reference codes. A grid tap shows the type's name, description and first picture, stores
 * its id on the finding and moves the highlight. The up and down buttons cycle through that type's
 * pictures. The static isNewInstance flag is cleared on Proceed, so returning to this screen
 * closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.Core.Content;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Adaptors;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    [Activity(Label = "AFPFoulingConditionActivity", Theme = "@style/AppThemeStyle",ScreenOrientation =ScreenOrientation.Portrait)]
    public class AFPFoulingConditionActivity : BaseActivity,IUpdateScreen
    {
        /// <summary>
        /// Id of the finding being edited, or -1 when a new finding is being created.
        /// </summary>
        private long rowId;


        private ImageView imgfouling;
        private Button btnChangeImageUp;
        private Button btnChangeImageDown;
        private Button btngoBack;
        private Button Proceed_button;
        private FoulingTypeAdapter imageAdapter;

        private TextView layoutNametxt;
        private TextView txtFoulindDetails;
        private TextView txtFoulingHeader;

        private BaseController baseController;
        private InspectionFindingsBO sMIRInspectionFindings;
        /// <summary>
        /// Index into selectedFoulingImg of the picture on screen; reset to 0 whenever a new type
        /// is displayed.
        /// </summary>
        int i;
       

        /// <summary>
        /// Picture list of the currently displayed fouling type; stays null until a type whose code
        /// matches one of the known lists is shown.
        /// </summary>
        List<int> selectedFoulingImg;
        /// <summary>
        /// Grid positions counted as selected; the click handler removes the previous position
        /// before adding the new one, so it holds at most one entry.
        /// </summary>
        List<int> selectedFoulingType;
        List<int> ImagesThin;
        List<int> ImagesThick;
        List<int> ImagesSmall;
        List<int> ImagesLong;
        List<int> ImagesSmallAnimal;
        List<int> ImagesMedium;
        List<int> ImagesLarge;
        private long FoulingTypeCode;
        private string FoulingCharCode;
        /// <summary>
        /// Static, so it is shared by every instance of this screen; OnResume finishes the screen
        /// when it is false.
        /// </summary>
        public  static bool isNewInstance { get; set; }
        private List<SM_SYS_ReferenceCodes> lstReferenceCode;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.sm_ir_fouling);

            // Shared controller that holds the current inspection record.
            baseController = DataContainer.baseController;

            // Views must be looked up before PopulateViews, which disables Proceed_button for a
            // new finding.
            InitialiseViews();
            ListImages();
            isNewInstance = true;
            PopulateViews();
            FoulingType();
            AddListeners();
        }

        private void FoulingType()
        {
            lstReferenceCode = baseController.GetAFPFoulingReferenceList();

            selectedFoulingType = new List<int>();

            if (lstReferenceCode != null)
            {
                // Drops the no-fouling reference code so it is not offered in the grid; when there
                // is no such entry, FirstOrDefault gives null and nothing matching is removed.
                lstReferenceCode.Remove(lstReferenceCode.Where(x => x.ReferenceCode == RCDL.NO_FOULING_TYPE).FirstOrDefault());
            }

            // display reads names and codes from this adapter's list, which is the same
            // lstReferenceCode the grid shows, so grid positions index it directly.
            imageAdapter = new FoulingTypeAdapter(this,lstReferenceCode);

            var gridview = FindViewById<GridView>(Resource.Id.gridview);

            gridview.Adapter = new FoulingTypeAdapter(this, lstReferenceCode);

            

            gridview.ItemClick += (sender, args) =>
            {
                selectedFoulingType.Remove(previousSelectedposition);
                selectedFoulingType.Add(args.Position);

                // The finding object comes from PopulateViews, which runs before any tap can
                // happen.
                display(args.Position);
                sMIRInspectionFindings.FoulingTypeCode = (long?)(lstReferenceCode[args.Position]).ReferenceCodeId;

                // GetChildAt takes an index among the views currently laid out, so the first
                // visible position is subtracted; an item scrolled out of view gives null.
                var selecctedView = (TextView)gridview.GetChildAt((int)args.Position - gridview.FirstVisiblePosition);
                if (selecctedView != null)
                {
                    selecctedView.SetTextColor(Android.Graphics.Color.White);
                    selecctedView.SetBackgroundResource(Resource.Drawable.sm_background_buttons_fouling_corners);
                }
                
                // Looked up before the highlight is cleared; with no earlier selection,
                // previousSelectedposition is -1 and the check below skips it.
                var unSelecctedView = (TextView)gridview.GetChildAt((int)previousSelectedposition - gridview.FirstVisiblePosition);

                // Tapping the same item twice leaves it highlighted: for position 5 tapped again,
                // 5 is removed then re-added, so Contains is true. Tapping 5 after 2 leaves only 5
                // in the list, so item 2 turns grey.
                if(previousSelectedposition != -1 && unSelecctedView != null && !(selectedFoulingType.Contains(previousSelectedposition)))
                {
                    unSelecctedView.Selected = false;
                    unSelecctedView.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.sm_colorGrey)));
                    unSelecctedView.SetBackgroundResource(Resource.Drawable.sm_background_buttons_corners);
                }

                previousSelectedposition = args.Position;
                // The list is never empty after a tap, so any selection enables Proceed, which a
                // new finding starts with disabled.
                if (selectedFoulingType.Count > 0)
                {
                    Proceed_button.Enabled = true;
                }
            };

            
        }
        int previousSelectedposition = -1;


        protected override void OnResume()
        {
            base.OnResume();
            // The grid's children do not exist until it has been laid out, so re-selecting the
            // saved type waits 500 ms.
            Handler handler = new Handler();

            Action runnable = () =>
            {
                var gridview = FindViewById<GridView>(Resource.Id.gridview);

                // Only an existing finding has a saved type to restore; the match is found by
                // reference code id and replayed as a grid tap so text, pictures and highlight all
                // update.
                if (rowId!= -1)
                {
                    for (int i = 0; i < lstReferenceCode.Count; i++)
                    {
                        if (lstReferenceCode[i].ReferenceCodeId == sMIRInspectionFindings.FoulingTypeCode)
                        {
                            gridview.PerformItemClick(
      gridview.GetChildAt(i), i, 0);
                            break;
                        }
                    }
                }
               
            };
            handler.PostDelayed(runnable, 500);

            // isNewInstance is false after Proceed, so coming back from the next screen closes
            // this one.
            if (!isNewInstance)
            {
                Finish();
            }
            // Undoes the Clickable = false set by the Proceed handler.
            Proceed_button.Clickable = true;

        }

       
        /// <summary>
        /// One list per fouling type; SetFoulingImages picks one, and the arrow buttons cycle
        /// through it.
        /// </summary>
        private void ListImages()
        {
            ImagesThin = new List<int>
            {
                Resource.Drawable.sm_thin1,
                Resource.Drawable.sm_thin2,
                Resource.Drawable.sm_thin3,
                Resource.Drawable.sm_thin4
            };
            ImagesThick = new List<int>
            {
                Resource.Drawable.sm_thick1,
                Resource.Drawable.sm_thick2,
                Resource.Drawable.sm_thick3
            };
            ImagesSmall = new List<int>
            {
                Resource.Drawable.small_plant1,
                Resource.Drawable.sm_small_plant2,
                Resource.Drawable.sm_small_plant3,
                Resource.Drawable.sm_small_plant4,
                Resource.Drawable.sm_small_plant5
            };
            ImagesLong = new List<int>
            {
                Resource.Drawable.sm_plant1,
                Resource.Drawable.sm_plant2,
                Resource.Drawable.sm_plant3
            };
            ImagesSmallAnimal = new List<int>
            {
                Resource.Drawable.sm_small_animal1,
                Resource.Drawable.sm_small_animal2,
                Resource.Drawable.sm_small_animal3,
                Resource.Drawable.sm_small_animal4
            };
            ImagesMedium = new List<int>
            {
                Resource.Drawable.sm_med_animal1,
                Resource.Drawable.sm_med_animal2,
                Resource.Drawable.sm_med_animal3,
                Resource.Drawable.sm_med_animal4,
                Resource.Drawable.sm_med_animal5,
                Resource.Drawable.sm_med_animal6
            };
            ImagesLarge = new List<int>
            {
                Resource.Drawable.sm_large_animal1,
                Resource.Drawable.sm_large_animal2,
                Resource.Drawable.sm_large_animal3,
                Resource.Drawable.sm_large_animal4,
                Resource.Drawable.sm_large_animal5,
                Resource.Drawable.sm_large_animal6
            };

        }

        private void display(int position)
        {
            txtFoulingHeader.Text = imageAdapter.lstReferenceCode[position].Value;
            txtFoulindDetails.Text = imageAdapter.lstReferenceCode[position].Description;
            FoulingTypeCode = imageAdapter.lstReferenceCode[position].ReferenceCodeId;
            FoulingCharCode = imageAdapter.lstReferenceCode[position].ReferenceCode;
            // Restarts at the first picture so the index fits the newly chosen list.
            i = 0;
            // Codes are upper-cased before comparing against the RCDL constants.
            SetFoulingImages(FoulingCharCode.ToUpper());
        }

        /// <summary>
        /// Shows the first picture of the matching list and keeps that list for the arrow buttons;
        /// an unmatched code shows only the default picture.
        /// </summary>
        private void SetFoulingImages(string text)
        {
            if (text == RCDL.Thin_Fouling)
            {
                imgfouling.SetBackgroundResource(ImagesThin[0]);
                selectedFoulingImg = ImagesThin;
            }
            else if (text == RCDL.Thick_Fouling)
            {
                imgfouling.SetBackgroundResource(ImagesThick[0]);
                selectedFoulingImg = ImagesThick;
            }
            else if (text == RCDL.Long_Plant_Fouling)
            {
                imgfouling.SetBackgroundResource(ImagesLong[0]);
                selectedFoulingImg = ImagesLong;
            }
            else if (text == RCDL.Short_Plant_Fouling)
            {
                imgfouling.SetBackgroundResource(ImagesSmall[0]);
                selectedFoulingImg = ImagesSmall;
            }
            else if (text == RCDL.Small_Animal_Fouling)
            {
                imgfouling.SetBackgroundResource(ImagesSmallAnimal[0]);
                selectedFoulingImg = ImagesSmallAnimal;
            }
            else if (text == RCDL.Medium_Animal_Fouling)
            {
                imgfouling.SetBackgroundResource(ImagesMedium[0]);
                selectedFoulingImg = ImagesMedium;
            }
            else if (text == RCDL.Large_Animal_Fouling)
            {
                imgfouling.SetBackgroundResource(ImagesLarge[0]);
                selectedFoulingImg = ImagesLarge;
            }
            else
            {
                imgfouling.SetBackgroundResource(Resource.Drawable.sm_default);
            }
        }

        private void InitialiseViews()
        {
            imgfouling = FindViewById<ImageView>(Resource.Id.img_Fouling);
            layoutNametxt = FindViewById<TextView>(Resource.Id.title_text);
            layoutNametxt.Text = GetString(Resource.String.sm_condition_afp13);
            txtFoulingHeader = FindViewById<TextView>(Resource.Id.txtFoulingHeader);
            txtFoulindDetails = FindViewById<TextView>(Resource.Id.txtFoulindDetails);
            btnChangeImageUp = FindViewById<Button>(Resource.Id.btnChangeImageUp);
            btnChangeImageDown = FindViewById<Button>(Resource.Id.btnChangeImageDown);
            btngoBack = FindViewById<Button>(Resource.Id.go_back_button);
            Proceed_button = FindViewById<Button>(Resource.Id.Proceed_button);
        }

        private void AddListeners()
        {
            btngoBack.Click += delegate
            {
                Finish();
            };
            btnChangeImageDown.Click += delegate
            {
                if (selectedFoulingImg != null)
                {
                    // Wraps backwards: for the four thin pictures, Down at index 0 moves to index
                    // 3.
                    if (i > 0)
                        i--;
                    else
                        i = selectedFoulingImg.Count - 1;

                    // i is reset to 0 when the type changes, so it stays within the shown list.
                    imgfouling.SetBackgroundResource(selectedFoulingImg[i]);
                }
            };
            btnChangeImageUp.Click += delegate
            {
                if (selectedFoulingImg != null)
                {
                    // Wraps forwards: for the three thick pictures, Up at index 2 returns to index
                    // 0.
                    if (i < selectedFoulingImg.Count - 1)
                        i++;
                    else
                        i = 0;

                    imgfouling.SetBackgroundResource(selectedFoulingImg[i]);
                }
            };
            Proceed_button.Click += delegate (Object a , EventArgs b){
                // Blocks repeat taps; NextPage makes it clickable again when nothing is chosen,
                // and OnResume does so on return.
                Proceed_button.Clickable = false;
                Console.WriteLine("CLICKED PROCEED");
                NextPage(txtFoulingHeader.Text);

                isNewInstance = false;
            };
        }

        public void PopulateViews()
        {
            // -1 means no finding was passed, so a blank one is created and Proceed stays disabled
            // until a type is tapped.
            rowId = Intent.GetIntExtra("RowId", -1);

            if (rowId != -1)
            {
                // Looks the finding up in the inspection record held by the controller; gives null
                // when no finding has that id.
                sMIRInspectionFindings = baseController.sM_IR_InspectionRecords.InspectionFindings.Where(fouling => fouling.InspectionFindingsID == rowId).FirstOrDefault();
            }
            else {
                sMIRInspectionFindings = new InspectionFindingsBO();
                Proceed_button.Enabled = false;
            }
        }

        private void NextPage(string btnText)
        {
            // Header text is empty until a type has been displayed, so nothing is started and the
            // button is re-enabled.
            if (!btnText.Equals(""))
            {
                var intent = new Android.Content.Intent(this, typeof(ExtentDispersionActivity));
                intent.PutExtra(ExtentDispersionActivity.RowId, rowId);
                intent.PutExtra(ExtentDispersionActivity.FoulingConditionText, btnText);
                intent.PutExtra(ExtentDispersionActivity.FoulingTypeCode, FoulingTypeCode);
                StartActivity(intent);
            }
            else
                Proceed_button.Clickable = true;
        }

    }
}
