/*
 * Draws a pictogram for one inspection system position and picks the kind from the position name
 * that HLV_LLVController returns for IrSysPosId. "Hull" lays out a hull map, "Tank" builds a
 * HorizontalTankDesigner 100 ms later, and any other name shows the non-mapped layout with the
 * position's name. The constructors seed the data: a hull list, a tank list plus the APT flag, or
 * neither. Colours come from the CssClassCode of the task type on the base controller's inspection
 * record. Touches on the placeholder and the pictogram layout are passed to the optional
 * SwipeEvents handler as press and release.
 */
using Android.App;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Timers;
using Timer = System.Timers.Timer;
using Android.OS;
using Android.Views;
using Android.Widget;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;

namespace Sitemaster.Droid.UI.Fragments
{
    public class MultiPositionPictoFragment : BaseFragment, IUpdateScreen
    {
        private BaseController baseController;
        private List<HLVLLVHullMapBO> hLVLLVHullMapBOs;
        private List<BELRANIXTankLLVBO> hLVLLVTankBOs;
        private HLV_LLVController hLV_LLVController;
        public bool isLongPressed;
        private string multiposName;
        private List<MultizoneBO> zoneList;
        private SwipeEvents handler;
        private ScrollView containerScrollView;
        private RelativeLayout placeHolder;
        private LinearLayout pictoGramLayout;
        private LinearLayout multiPositionLayout;
        private HorizontalTankDesigner td;
        /// <summary>
        /// This field is static, so all instances share one list, and every tank build replaces it
        /// with an empty list.
        /// </summary>
        public static List<MultizoneBO> multizoneBOs;
        public bool isAPT;
        /// <summary>
        /// Decides the pictogram kind in SettingPictogram; it is 0 unless a constructor sets it.
        /// </summary>
        public long IrSysPosId;
        private bool isTankOtherPos;
        private ImageView nonMappedImage;
        private RelativeLayout nonMappedPositionLayout;
        private TextView nonMappedPositionName;
        private TextView pictoVesselName;
        /// <summary>
        /// Leaves the controller null, so SettingPictogram draws nothing and the vessel name shows
        /// no text.
        /// </summary>
        public MultiPositionPictoFragment() { }

        public MultiPositionPictoFragment(BaseController _baseController, List<HLVLLVHullMapBO> _hLVLLVHullMapBOs, string _multiPosName, List<MultizoneBO> _zoneList, bool _isHull, SwipeEvents _handler = null, long _IRSysPosID = 0, bool _isTankOtherPos = false)
        {
            baseController = _baseController;
            hLVLLVHullMapBOs = _hLVLLVHullMapBOs;
            hLV_LLVController = new HLV_LLVController(this);
            multiposName = _multiPosName;
            zoneList = _zoneList;
            isHull = _isHull;
            isTankOtherPos = _isTankOtherPos;
            handler = _handler;
            IrSysPosId = _IRSysPosID;
        }

        /// <summary>
        /// Resolves the APT flag only for a non-zero position id; otherwise it keeps its default of
        /// false. The flag is later passed to HorizontalTankDesigner.
        /// </summary>
        public MultiPositionPictoFragment(BaseController _baseController, List<BELRANIXTankLLVBO> _hLVLLVTankBOs, string _multiPosName, List<MultizoneBO> _zoneList, bool _isHull, SwipeEvents _handler = null, long _IRSysPosID = 0, bool _isTankOtherPos = false)
        {
            baseController = _baseController;
            hLVLLVTankBOs = _hLVLLVTankBOs;
            hLV_LLVController = new HLV_LLVController(this);
            multiposName = _multiPosName;
            zoneList = _zoneList;
            isHull = _isHull;
            isTankOtherPos = _isTankOtherPos;
            handler = _handler;
            IrSysPosId = _IRSysPosID;
            if (_IRSysPosID != 0)
            {
                if (hLV_LLVController.GetIsAPT(_IRSysPosID))
                {
                    isAPT = true;
                }
                else
                {
                    isAPT = false;
                }
            }
        }
        /// <summary>
        /// Sets neither list. The Tank branch then draws nothing, because it requires a non-empty
        /// tank list.
        /// </summary>
        public MultiPositionPictoFragment(BaseController _baseController, string _multiPosName, List<MultizoneBO> _zoneList, SwipeEvents _handler = null, long _IRSysPosID = 0, bool _isTankOtherPos = false)
        {
            baseController = _baseController;
            hLV_LLVController = new HLV_LLVController(this);
            multiposName = _multiPosName;
            zoneList = _zoneList;
            isTankOtherPos = _isTankOtherPos;
            handler = _handler;
            IrSysPosId = _IRSysPosID;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_multi_position_pictogram, container, false);
            pictoGramLayout = view?.FindViewById<LinearLayout>(Resource.Id.pictoGramLayout);
            pictoVesselName = view?.FindViewById<TextView>(Resource.Id.pictoVesselName);
            nonMappedPositionName = view?.FindViewById<TextView>(Resource.Id.nonMappedPositionName);

            containerScrollView = view?.FindViewById<ScrollView>(Resource.Id.container);
            placeHolder = view?.FindViewById<RelativeLayout>(Resource.Id.placeHolder);
            multiPositionLayout = view?.FindViewById<LinearLayout>(Resource.Id.multiPositionLayout);
            nonMappedPositionLayout = view?.FindViewById<RelativeLayout>(Resource.Id.nonMappedLayout);

            // Shown by default; the non-mapped branch of SettingPictogram hides it again.
            pictoVesselName.Visibility = ViewStates.Visible;
            placeHolder.Touch += OnPlaceHolderTouch;
            pictoGramLayout.Touch += OnPictoGramLayoutTouch;
            // Runs before the vessel name text is set. The non-mapped branch writes the name into
            // its own label.
            SettingPictogram();
            pictoVesselName.Text = multiposName;
            return view;
        }

        /// <summary>
        /// The name checks are exact, case-sensitive string comparisons. An exception stops the
        /// layout part way and is dropped.
        /// </summary>
        private void SettingPictogram()
        {
            try
            {
                if (hLV_LLVController != null)
                {
                    var pictoType = hLV_LLVController.GetSystemPositionName(IrSysPosId);
                    if (pictoType == "Hull")
                    {
                        // Only zoneList is checked here; the hull list is passed on even when it
                        // is null.
                        if (zoneList != null)
                        {
                            SettingHullMap(hLVLLVHullMapBOs, pictoGramLayout);
                        }
                    }
                    else if (pictoType == "Tank")
                    {
                        // Made visible before the data check, so the scroll view shows even when
                        // no tank is drawn.
                        containerScrollView.Visibility = ViewStates.Visible;

                        if (hLVLLVTankBOs != null && hLVLLVTankBOs.Count > 0 && zoneList != null)
                        {
                            SettingTanks(hLVLLVTankBOs, pictoGramLayout);
                        }
                    }
                    else
                    {
                        pictoVesselName.Visibility = ViewStates.Gone;
                        nonMappedPositionLayout.Visibility = ViewStates.Visible;
                        nonMappedPositionName.Text = multiposName;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// When the record has no task type code, or it resolves to no task type, pictoColor keeps
        /// the arrangement's own value. The scale is the fixed hull constant.
        /// </summary>
        private void SettingHullMap(List<HLVLLVHullMapBO> _hLVLLVHullMapBOs, LinearLayout _currentHullMapLayout)
        {
            var hullHorizontalArrangement = new HullHorizontalArrangement(Activity, _hLVLLVHullMapBOs);
            if (baseController.sM_IR_InspectionRecords.TaskTypeCode != null && hLV_LLVController.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode) != null)
            {
                hullHorizontalArrangement.pictoColor = hLV_LLVController.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode).CssClassCode;
            }
            hullHorizontalArrangement.scaleFactor = ConstantScaleFactor.hullScaleFactor;
            hullHorizontalArrangement.SetupHull(_currentHullMapLayout, hullHorizontalArrangement.pictoColor, zoneList, " ", false);
        }

        /// <summary>
        /// Tanks are built only when the task type resolves, because their colour comes from it.
        /// Otherwise nothing is drawn.
        /// </summary>
        private void SettingTanks(List<BELRANIXTankLLVBO> _lLVTankBO, LinearLayout _currentTankLayout)
        {
            if (baseController.sM_IR_InspectionRecords.TaskTypeCode != null && hLV_LLVController.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode) != null)
            {
                var pictoColor = hLV_LLVController.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode).CssClassCode;
                CreateTankPictogram(_lLVTankBO, pictoColor);
            }
        }

        /// <summary>
        /// Returns early on a null or empty list. Otherwise it resets the shared static list and
        /// builds the designer 100 ms later on this thread's message queue. Activity must still be
        /// attached by then, since the action reads Activity.ApplicationContext.
        /// </summary>
        private void CreateTankPictogram(List<BELRANIXTankLLVBO> lLVTankBO, string pictoColor)
        {
            if (lLVTankBO == null || lLVTankBO.Count == 0)
            {
                return;
            }
            multizoneBOs = new List<MultizoneBO>();
            // This local Android Handler hides the SwipeEvents field of the same name within this
            // method.
            var handler = new Handler();
            Action action = () =>
            {
                td = new HorizontalTankDesigner(Activity.ApplicationContext, lLVTankBO, containerScrollView, placeHolder, true, isAPT, pictoColor, zoneList);
            };
            handler.PostDelayed(action, 100);
        }

        public void stopTimer(Timer timer)
        {
        }

        public override void OnScreenVisible()
        {
        }

        public override void DeletePhoto()
        {
        }

        public override void OnBackBtnClick()
        {
        }

        /// <summary>
        /// Down reports a press; Up and Cancel report a release. Other actions, such as Move, and a
        /// null event send nothing.
        /// </summary>
        private void OnPlaceHolderTouch(object s, View.TouchEventArgs e)
        {
            if (e.Event?.Action == MotionEventActions.Down)
            {
                handler?.OnPictoGramPress(true);
            }
            else if (e.Event?.Action == MotionEventActions.Up)
            {
                handler?.OnPictoGramPress(false);
            }
            else if (e.Event?.Action == MotionEventActions.Cancel)
            {
                handler?.OnPictoGramPress(false);
            }
        }

        /// <summary>
        /// Same press and release mapping as the placeholder, so touching either area drives the
        /// handler in the same way.
        /// </summary>
        private void OnPictoGramLayoutTouch(object s, View.TouchEventArgs e)
        {
            if (e.Event?.Action == MotionEventActions.Down)
            {
                handler?.OnPictoGramPress(true);
            }
            else if (e.Event?.Action == MotionEventActions.Up)
            {
                handler?.OnPictoGramPress(false);
            }
            else if (e.Event?.Action == MotionEventActions.Cancel)
            {
                handler?.OnPictoGramPress(false);
            }
        }
    }
}
