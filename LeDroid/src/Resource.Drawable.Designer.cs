#pragma warning disable 1591

namespace Le.Droid {
	
	
	/// <summary>
	///  Resource definition of resources in class and its index.
	/// </summary>
	public partial class Resource {
		
		/// <summary>
		/// Class resources.
		/// </summary>
		public class Drawable {
			
			/// <summary>Resource identifier for abc_ab_share_pack_mtrl_alpha</summary>
			public const int abc_ab_share_pack_mtrl_alpha = 2131165190;
			
			/// <summary>Resource identifier for abc_action_bar_item_background_material</summary>
			public const int abc_action_bar_item_background_material = 2131165191;
			
			/// <summary>Resource identifier for abc_btn_borderless_material</summary>
			public const int abc_btn_borderless_material = 2131165192;
			
			/// <summary>Resource identifier for abc_btn_check_material</summary>
			public const int abc_btn_check_material = 2131165193;
			
			/// <summary>Resource identifier for abc_btn_check_material_anim</summary>
			public const int abc_btn_check_material_anim = 2131165194;
			
			/// <summary>Resource identifier for abc_btn_check_to_on_mtrl_000</summary>
			public const int abc_btn_check_to_on_mtrl_000 = 2131165195;
			
			/// <summary>Resource identifier for abc_btn_check_to_on_mtrl_015</summary>
			public const int abc_btn_check_to_on_mtrl_015 = 2131165196;
			
			/// <summary>Resource identifier for abc_btn_colored_material</summary>
			public const int abc_btn_colored_material = 2131165197;
			
			/// <summary>Resource identifier for abc_btn_default_mtrl_shape</summary>
			public const int abc_btn_default_mtrl_shape = 2131165198;
			
			/// <summary>Resource identifier for abc_btn_radio_material</summary>
			public const int abc_btn_radio_material = 2131165199;
			
			/// <summary>Resource identifier for abc_btn_radio_material_anim</summary>
			public const int abc_btn_radio_material_anim = 2131165200;
			
			/// <summary>Resource identifier for abc_btn_radio_to_on_mtrl_000</summary>
			public const int abc_btn_radio_to_on_mtrl_000 = 2131165201;
			
			/// <summary>Resource identifier for abc_btn_radio_to_on_mtrl_015</summary>
			public const int abc_btn_radio_to_on_mtrl_015 = 2131165202;
			
			/// <summary>Resource identifier for abc_btn_switch_to_on_mtrl_00001</summary>
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131165203;
			
			/// <summary>Resource identifier for abc_btn_switch_to_on_mtrl_00012</summary>
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131165204;
			
			/// <summary>Resource identifier for abc_cab_background_internal_bg</summary>
			public const int abc_cab_background_internal_bg = 2131165205;
			
			/// <summary>Resource identifier for abc_cab_background_top_material</summary>
			public const int abc_cab_background_top_material = 2131165206;
			
			/// <summary>Resource identifier for abc_cab_background_top_mtrl_alpha</summary>
			public const int abc_cab_background_top_mtrl_alpha = 2131165207;
			
			/// <summary>Resource identifier for abc_control_background_material</summary>
			public const int abc_control_background_material = 2131165208;
			
			/// <summary>Resource identifier for abc_dialog_material_background</summary>
			public const int abc_dialog_material_background = 2131165209;
			
			/// <summary>Resource identifier for abc_edit_text_material</summary>
			public const int abc_edit_text_material = 2131165210;
			
			/// <summary>Resource identifier for abc_ic_ab_back_material</summary>
			public const int abc_ic_ab_back_material = 2131165211;
			
			/// <summary>Resource identifier for abc_ic_arrow_drop_right_black_24dp</summary>
			public const int abc_ic_arrow_drop_right_black_24dp = 2131165212;
			
			/// <summary>Resource identifier for abc_ic_clear_material</summary>
			public const int abc_ic_clear_material = 2131165213;
			
			/// <summary>Resource identifier for abc_ic_commit_search_api_mtrl_alpha</summary>
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131165214;
			
			/// <summary>Resource identifier for abc_ic_go_search_api_material</summary>
			public const int abc_ic_go_search_api_material = 2131165215;
			
			/// <summary>Resource identifier for abc_ic_menu_copy_mtrl_am_alpha</summary>
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131165216;
			
			/// <summary>Resource identifier for abc_ic_menu_cut_mtrl_alpha</summary>
			public const int abc_ic_menu_cut_mtrl_alpha = 2131165217;
			
			/// <summary>Resource identifier for abc_ic_menu_overflow_material</summary>
			public const int abc_ic_menu_overflow_material = 2131165218;
			
			/// <summary>Resource identifier for abc_ic_menu_paste_mtrl_am_alpha</summary>
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131165219;
			
			/// <summary>Resource identifier for abc_ic_menu_selectall_mtrl_alpha</summary>
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131165220;
			
			/// <summary>Resource identifier for abc_ic_menu_share_mtrl_alpha</summary>
			public const int abc_ic_menu_share_mtrl_alpha = 2131165221;
			
			/// <summary>Resource identifier for abc_ic_search_api_material</summary>
			public const int abc_ic_search_api_material = 2131165222;
			
			/// <summary>Resource identifier for abc_ic_voice_search_api_material</summary>
			public const int abc_ic_voice_search_api_material = 2131165223;
			
			/// <summary>Resource identifier for abc_item_background_holo_dark</summary>
			public const int abc_item_background_holo_dark = 2131165224;
			
			/// <summary>Resource identifier for abc_item_background_holo_light</summary>
			public const int abc_item_background_holo_light = 2131165225;
			
			/// <summary>Resource identifier for abc_list_divider_material</summary>
			public const int abc_list_divider_material = 2131165226;
			
			/// <summary>Resource identifier for abc_list_divider_mtrl_alpha</summary>
			public const int abc_list_divider_mtrl_alpha = 2131165227;
			
			/// <summary>Resource identifier for abc_list_focused_holo</summary>
			public const int abc_list_focused_holo = 2131165228;
			
			/// <summary>Resource identifier for abc_list_longpressed_holo</summary>
			public const int abc_list_longpressed_holo = 2131165229;
			
			/// <summary>Resource identifier for abc_list_pressed_holo_dark</summary>
			public const int abc_list_pressed_holo_dark = 2131165230;
			
			/// <summary>Resource identifier for abc_list_pressed_holo_light</summary>
			public const int abc_list_pressed_holo_light = 2131165231;
			
			/// <summary>Resource identifier for abc_list_selector_background_transition_holo_dark</summary>
			public const int abc_list_selector_background_transition_holo_dark = 2131165232;
			
			/// <summary>Resource identifier for abc_list_selector_background_transition_holo_light</summary>
			public const int abc_list_selector_background_transition_holo_light = 2131165233;
			
			/// <summary>Resource identifier for abc_list_selector_disabled_holo_dark</summary>
			public const int abc_list_selector_disabled_holo_dark = 2131165234;
			
			/// <summary>Resource identifier for abc_list_selector_disabled_holo_light</summary>
			public const int abc_list_selector_disabled_holo_light = 2131165235;
			
			/// <summary>Resource identifier for abc_list_selector_holo_dark</summary>
			public const int abc_list_selector_holo_dark = 2131165236;
			
			/// <summary>Resource identifier for abc_list_selector_holo_light</summary>
			public const int abc_list_selector_holo_light = 2131165237;
			
			/// <summary>Resource identifier for abc_menu_hardkey_panel_mtrl_mult</summary>
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131165238;
			
			/// <summary>Resource identifier for abc_popup_background_mtrl_mult</summary>
			public const int abc_popup_background_mtrl_mult = 2131165239;
			
			/// <summary>Resource identifier for abc_ratingbar_indicator_material</summary>
			public const int abc_ratingbar_indicator_material = 2131165240;
			
			/// <summary>Resource identifier for abc_ratingbar_material</summary>
			public const int abc_ratingbar_material = 2131165241;
			
			/// <summary>Resource identifier for abc_ratingbar_small_material</summary>
			public const int abc_ratingbar_small_material = 2131165242;
			
			/// <summary>Resource identifier for abc_scrubber_control_off_mtrl_alpha</summary>
			public const int abc_scrubber_control_off_mtrl_alpha = 2131165243;
			
			/// <summary>Resource identifier for abc_scrubber_control_to_pressed_mtrl_000</summary>
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131165244;
			
			/// <summary>Resource identifier for abc_scrubber_control_to_pressed_mtrl_005</summary>
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131165245;
			
			/// <summary>Resource identifier for abc_scrubber_primary_mtrl_alpha</summary>
			public const int abc_scrubber_primary_mtrl_alpha = 2131165246;
			
			/// <summary>Resource identifier for abc_scrubber_track_mtrl_alpha</summary>
			public const int abc_scrubber_track_mtrl_alpha = 2131165247;
			
			/// <summary>Resource identifier for abc_seekbar_thumb_material</summary>
			public const int abc_seekbar_thumb_material = 2131165248;
			
			/// <summary>Resource identifier for abc_seekbar_tick_mark_material</summary>
			public const int abc_seekbar_tick_mark_material = 2131165249;
			
			/// <summary>Resource identifier for abc_seekbar_track_material</summary>
			public const int abc_seekbar_track_material = 2131165250;
			
			/// <summary>Resource identifier for abc_spinner_mtrl_am_alpha</summary>
			public const int abc_spinner_mtrl_am_alpha = 2131165251;
			
			/// <summary>Resource identifier for abc_spinner_textfield_background_material</summary>
			public const int abc_spinner_textfield_background_material = 2131165252;
			
			/// <summary>Resource identifier for abc_star_black_48dp</summary>
			public const int abc_star_black_48dp = 2131165253;
			
			/// <summary>Resource identifier for abc_star_half_black_48dp</summary>
			public const int abc_star_half_black_48dp = 2131165254;
			
			/// <summary>Resource identifier for abc_switch_thumb_material</summary>
			public const int abc_switch_thumb_material = 2131165255;
			
			/// <summary>Resource identifier for abc_switch_track_mtrl_alpha</summary>
			public const int abc_switch_track_mtrl_alpha = 2131165256;
			
			/// <summary>Resource identifier for abc_tab_indicator_material</summary>
			public const int abc_tab_indicator_material = 2131165257;
			
			/// <summary>Resource identifier for abc_tab_indicator_mtrl_alpha</summary>
			public const int abc_tab_indicator_mtrl_alpha = 2131165258;
			
			/// <summary>Resource identifier for abc_text_cursor_material</summary>
			public const int abc_text_cursor_material = 2131165259;
			
			/// <summary>Resource identifier for abc_text_select_handle_left_mtrl</summary>
			public const int abc_text_select_handle_left_mtrl = 2131165260;
			
			/// <summary>Resource identifier for abc_text_select_handle_middle_mtrl</summary>
			public const int abc_text_select_handle_middle_mtrl = 2131165261;
			
			/// <summary>Resource identifier for abc_text_select_handle_right_mtrl</summary>
			public const int abc_text_select_handle_right_mtrl = 2131165262;
			
			/// <summary>Resource identifier for abc_textfield_activated_mtrl_alpha</summary>
			public const int abc_textfield_activated_mtrl_alpha = 2131165263;
			
			/// <summary>Resource identifier for abc_textfield_default_mtrl_alpha</summary>
			public const int abc_textfield_default_mtrl_alpha = 2131165264;
			
			/// <summary>Resource identifier for abc_textfield_search_activated_mtrl_alpha</summary>
			public const int abc_textfield_search_activated_mtrl_alpha = 2131165265;
			
			/// <summary>Resource identifier for abc_textfield_search_default_mtrl_alpha</summary>
			public const int abc_textfield_search_default_mtrl_alpha = 2131165266;
			
			/// <summary>Resource identifier for abc_textfield_search_material</summary>
			public const int abc_textfield_search_material = 2131165267;
			
			/// <summary>Resource identifier for abc_vector_test</summary>
			public const int abc_vector_test = 2131165268;
			
			/// <summary>Resource identifier for avd_hide_password</summary>
			public const int avd_hide_password = 2131165269;
			
			/// <summary>Resource identifier for avd_show_password</summary>
			public const int avd_show_password = 2131165270;
			
			/// <summary>Resource identifier for btn_checkbox_checked_mtrl</summary>
			public const int btn_checkbox_checked_mtrl = 2131165271;
			
			/// <summary>Resource identifier for btn_checkbox_checked_to_unchecked_mtrl_animation</summary>
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131165272;
			
			/// <summary>Resource identifier for btn_checkbox_unchecked_mtrl</summary>
			public const int btn_checkbox_unchecked_mtrl = 2131165273;
			
			/// <summary>Resource identifier for btn_checkbox_unchecked_to_checked_mtrl_animation</summary>
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131165274;
			
			/// <summary>Resource identifier for btn_radio_off_mtrl</summary>
			public const int btn_radio_off_mtrl = 2131165275;
			
			/// <summary>Resource identifier for btn_radio_off_to_on_mtrl_animation</summary>
			public const int btn_radio_off_to_on_mtrl_animation = 2131165276;
			
			/// <summary>Resource identifier for btn_radio_on_mtrl</summary>
			public const int btn_radio_on_mtrl = 2131165277;
			
			/// <summary>Resource identifier for btn_radio_on_to_off_mtrl_animation</summary>
			public const int btn_radio_on_to_off_mtrl_animation = 2131165278;
			
			/// <summary>Resource identifier for common_full_open_on_phone</summary>
			public const int common_full_open_on_phone = 2131165279;
			
			/// <summary>Resource identifier for common_google_signin_btn_icon_dark</summary>
			public const int common_google_signin_btn_icon_dark = 2131165280;
			
			/// <summary>Resource identifier for common_google_signin_btn_icon_dark_focused</summary>
			public const int common_google_signin_btn_icon_dark_focused = 2131165281;
			
			/// <summary>Resource identifier for common_google_signin_btn_icon_dark_normal</summary>
			public const int common_google_signin_btn_icon_dark_normal = 2131165282;
			
			/// <summary>Resource identifier for common_google_signin_btn_icon_dark_normal_background</summary>
			public const int common_google_signin_btn_icon_dark_normal_background = 2131165283;
			
			/// <summary>Resource identifier for common_google_signin_btn_icon_disabled</summary>
			public const int common_google_signin_btn_icon_disabled = 2131165284;
			
			/// <summary>Resource identifier for common_google_signin_btn_icon_light</summary>
			public const int common_google_signin_btn_icon_light = 2131165285;
			
			/// <summary>Resource identifier for common_google_signin_btn_icon_light_focused</summary>
			public const int common_google_signin_btn_icon_light_focused = 2131165286;
			
			/// <summary>Resource identifier for common_google_signin_btn_icon_light_normal</summary>
			public const int common_google_signin_btn_icon_light_normal = 2131165287;
			
			/// <summary>Resource identifier for common_google_signin_btn_icon_light_normal_background</summary>
			public const int common_google_signin_btn_icon_light_normal_background = 2131165288;
			
			/// <summary>Resource identifier for common_google_signin_btn_text_dark</summary>
			public const int common_google_signin_btn_text_dark = 2131165289;
			
			/// <summary>Resource identifier for common_google_signin_btn_text_dark_focused</summary>
			public const int common_google_signin_btn_text_dark_focused = 2131165290;
			
			/// <summary>Resource identifier for common_google_signin_btn_text_dark_normal</summary>
			public const int common_google_signin_btn_text_dark_normal = 2131165291;
			
			/// <summary>Resource identifier for common_google_signin_btn_text_dark_normal_background</summary>
			public const int common_google_signin_btn_text_dark_normal_background = 2131165292;
			
			/// <summary>Resource identifier for common_google_signin_btn_text_disabled</summary>
			public const int common_google_signin_btn_text_disabled = 2131165293;
			
			/// <summary>Resource identifier for common_google_signin_btn_text_light</summary>
			public const int common_google_signin_btn_text_light = 2131165294;
			
			/// <summary>Resource identifier for common_google_signin_btn_text_light_focused</summary>
			public const int common_google_signin_btn_text_light_focused = 2131165295;
			
			/// <summary>Resource identifier for common_google_signin_btn_text_light_normal</summary>
			public const int common_google_signin_btn_text_light_normal = 2131165296;
			
			/// <summary>Resource identifier for common_google_signin_btn_text_light_normal_background</summary>
			public const int common_google_signin_btn_text_light_normal_background = 2131165297;
			
			/// <summary>Resource identifier for design_fab_background</summary>
			public const int design_fab_background = 2131165298;
			
			/// <summary>Resource identifier for design_ic_visibility</summary>
			public const int design_ic_visibility = 2131165299;
			
			/// <summary>Resource identifier for design_ic_visibility_off</summary>
			public const int design_ic_visibility_off = 2131165300;
			
			/// <summary>Resource identifier for design_password_eye</summary>
			public const int design_password_eye = 2131165301;
			
			/// <summary>Resource identifier for design_snackbar_background</summary>
			public const int design_snackbar_background = 2131165302;
			
			/// <summary>Resource identifier for googleg_disabled_color_18</summary>
			public const int googleg_disabled_color_18 = 2131165303;
			
			/// <summary>Resource identifier for googleg_standard_color_18</summary>
			public const int googleg_standard_color_18 = 2131165304;
			
			/// <summary>Resource identifier for ic_arrow_down_24dp</summary>
			public const int ic_arrow_down_24dp = 2131165305;
			
			/// <summary>Resource identifier for ic_clock_black_24dp</summary>
			public const int ic_clock_black_24dp = 2131165306;
			
			/// <summary>Resource identifier for ic_keyboard_black_24dp</summary>
			public const int ic_keyboard_black_24dp = 2131165307;
			
			/// <summary>Resource identifier for ic_mtrl_checked_circle</summary>
			public const int ic_mtrl_checked_circle = 2131165308;
			
			/// <summary>Resource identifier for ic_mtrl_chip_checked_black</summary>
			public const int ic_mtrl_chip_checked_black = 2131165309;
			
			/// <summary>Resource identifier for ic_mtrl_chip_checked_circle</summary>
			public const int ic_mtrl_chip_checked_circle = 2131165310;
			
			/// <summary>Resource identifier for ic_mtrl_chip_close_circle</summary>
			public const int ic_mtrl_chip_close_circle = 2131165311;
			
			/// <summary>Resource identifier for icon</summary>
			public const int icon = 2131165312;
			
			/// <summary>Resource identifier for material_cursor_drawable</summary>
			public const int material_cursor_drawable = 2131165313;
			
			/// <summary>Resource identifier for material_ic_calendar_black_24dp</summary>
			public const int material_ic_calendar_black_24dp = 2131165314;
			
			/// <summary>Resource identifier for material_ic_clear_black_24dp</summary>
			public const int material_ic_clear_black_24dp = 2131165315;
			
			/// <summary>Resource identifier for material_ic_edit_black_24dp</summary>
			public const int material_ic_edit_black_24dp = 2131165316;
			
			/// <summary>Resource identifier for material_ic_keyboard_arrow_left_black_24dp</summary>
			public const int material_ic_keyboard_arrow_left_black_24dp = 2131165317;
			
			/// <summary>Resource identifier for material_ic_keyboard_arrow_next_black_24dp</summary>
			public const int material_ic_keyboard_arrow_next_black_24dp = 2131165318;
			
			/// <summary>Resource identifier for material_ic_keyboard_arrow_previous_black_24dp</summary>
			public const int material_ic_keyboard_arrow_previous_black_24dp = 2131165319;
			
			/// <summary>Resource identifier for material_ic_keyboard_arrow_right_black_24dp</summary>
			public const int material_ic_keyboard_arrow_right_black_24dp = 2131165320;
			
			/// <summary>Resource identifier for material_ic_menu_arrow_down_black_24dp</summary>
			public const int material_ic_menu_arrow_down_black_24dp = 2131165321;
			
			/// <summary>Resource identifier for material_ic_menu_arrow_up_black_24dp</summary>
			public const int material_ic_menu_arrow_up_black_24dp = 2131165322;
			
			/// <summary>Resource identifier for mtrl_dialog_background</summary>
			public const int mtrl_dialog_background = 2131165323;
			
			/// <summary>Resource identifier for mtrl_dropdown_arrow</summary>
			public const int mtrl_dropdown_arrow = 2131165324;
			
			/// <summary>Resource identifier for mtrl_ic_arrow_drop_down</summary>
			public const int mtrl_ic_arrow_drop_down = 2131165325;
			
			/// <summary>Resource identifier for mtrl_ic_arrow_drop_up</summary>
			public const int mtrl_ic_arrow_drop_up = 2131165326;
			
			/// <summary>Resource identifier for mtrl_ic_cancel</summary>
			public const int mtrl_ic_cancel = 2131165327;
			
			/// <summary>Resource identifier for mtrl_ic_error</summary>
			public const int mtrl_ic_error = 2131165328;
			
			/// <summary>Resource identifier for mtrl_navigation_bar_item_background</summary>
			public const int mtrl_navigation_bar_item_background = 2131165329;
			
			/// <summary>Resource identifier for mtrl_popupmenu_background</summary>
			public const int mtrl_popupmenu_background = 2131165330;
			
			/// <summary>Resource identifier for mtrl_popupmenu_background_dark</summary>
			public const int mtrl_popupmenu_background_dark = 2131165331;
			
			/// <summary>Resource identifier for mtrl_tabs_default_indicator</summary>
			public const int mtrl_tabs_default_indicator = 2131165332;
			
			/// <summary>Resource identifier for navigation_empty_icon</summary>
			public const int navigation_empty_icon = 2131165333;
			
			/// <summary>Resource identifier for notification_action_background</summary>
			public const int notification_action_background = 2131165334;
			
			/// <summary>Resource identifier for notification_bg</summary>
			public const int notification_bg = 2131165335;
			
			/// <summary>Resource identifier for notification_bg_low</summary>
			public const int notification_bg_low = 2131165336;
			
			/// <summary>Resource identifier for notification_bg_low_normal</summary>
			public const int notification_bg_low_normal = 2131165337;
			
			/// <summary>Resource identifier for notification_bg_low_pressed</summary>
			public const int notification_bg_low_pressed = 2131165338;
			
			/// <summary>Resource identifier for notification_bg_normal</summary>
			public const int notification_bg_normal = 2131165339;
			
			/// <summary>Resource identifier for notification_bg_normal_pressed</summary>
			public const int notification_bg_normal_pressed = 2131165340;
			
			/// <summary>Resource identifier for notification_icon_background</summary>
			public const int notification_icon_background = 2131165341;
			
			/// <summary>Resource identifier for notification_template_icon_bg</summary>
			public const int notification_template_icon_bg = 2131165342;
			
			/// <summary>Resource identifier for notification_template_icon_low_bg</summary>
			public const int notification_template_icon_low_bg = 2131165343;
			
			/// <summary>Resource identifier for notification_tile_bg</summary>
			public const int notification_tile_bg = 2131165344;
			
			/// <summary>Resource identifier for notify_panel_notification_icon_bg</summary>
			public const int notify_panel_notification_icon_bg = 2131165345;
			
			/// <summary>Resource identifier for preference_list_divider_material</summary>
			public const int preference_list_divider_material = 2131165346;
			
			/// <summary>Resource identifier for test_custom_background</summary>
			public const int test_custom_background = 2131165347;
			
			/// <summary>Resource identifier for tooltip_frame_dark</summary>
			public const int tooltip_frame_dark = 2131165348;
			
			/// <summary>Resource identifier for tooltip_frame_light</summary>
			public const int tooltip_frame_light = 2131165349;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
