#pragma warning disable 1591

namespace FennoVex.Droid {
    
    
    public partial class Resource {
        #region ID's resources
        public class Id {
            // aapt resource value: 0x7f08001e
            public const int acceptButton = 2131230750;

            // aapt resource value: 0x7f08001f
            public const int action0 = 2131230751;

            // aapt resource value: 0x7f080031
            public const int actions = 2131230769;

            // aapt resource value: 0x7f080020
            public const int action_bar = 2131230752;

            // aapt resource value: 0x7f080021
            public const int action_bar_activity_content = 2131230753;

            // aapt resource value: 0x7f080022
            public const int action_bar_container = 2131230754;

            // aapt resource value: 0x7f080023
            public const int action_bar_root = 2131230755;

            // aapt resource value: 0x7f080024
            public const int action_bar_spinner = 2131230756;

            // aapt resource value: 0x7f080025
            public const int action_bar_subtitle = 2131230757;

            // aapt resource value: 0x7f080026
            public const int action_bar_title = 2131230758;

            // aapt resource value: 0x7f080027
            public const int action_container = 2131230759;

            // aapt resource value: 0x7f080028
            public const int action_context_bar = 2131230760;

            // aapt resource value: 0x7f080029
            public const int action_divider = 2131230761;

            // aapt resource value: 0x7f08002a
            public const int action_image = 2131230762;

            // aapt resource value: 0x7f08002b
            public const int action_menu_divider = 2131230763;

            // aapt resource value: 0x7f08002c
            public const int action_menu_presenter = 2131230764;

            // aapt resource value: 0x7f08002d
            public const int action_mode_bar = 2131230765;

            // aapt resource value: 0x7f08002e
            public const int action_mode_bar_stub = 2131230766;

            // aapt resource value: 0x7f08002f
            public const int action_mode_close_button = 2131230767;

            // aapt resource value: 0x7f080030
            public const int action_text = 2131230768;

            // aapt resource value: 0x7f080032
            public const int activity_chooser_view_content = 2131230770;

            // aapt resource value: 0x7f080033
            public const int add = 2131230771;

            // aapt resource value: 0x7f080034
            public const int addFundsButton = 2131230772;

            // aapt resource value: 0x7f080035
            public const int addFundsContainer = 2131230773;

            // aapt resource value: 0x7f080036
            public const int addressHistoryTitle = 2131230774;

            // aapt resource value: 0x7f080037
            public const int address_input = 2131230775;

            // aapt resource value: 0x7f080038
            public const int adjust_height = 2131230776;

            // aapt resource value: 0x7f080039
            public const int adjust_width = 2131230777;

            // aapt resource value: 0x7f08003a
            public const int alertTitle = 2131230778;

            // aapt resource value: 0x7f08003b
            public const int all = 2131230779;

            // aapt resource value: 0x7f080000
            public const int ALT = 2131230720;

            // aapt resource value: 0x7f08003c
            public const int always = 2131230780;

            // aapt resource value: 0x7f08003d
            public const int arrow_recipient_image = 2131230781;

            // aapt resource value: 0x7f08003e
            public const int async = 2131230782;

            // aapt resource value: 0x7f08003f
            public const int attachments_list = 2131230783;

            // aapt resource value: 0x7f080040
            public const int auto = 2131230784;

            // aapt resource value: 0x7f080041
            public const int automatic = 2131230785;

            // aapt resource value: 0x7f080042
            public const int balanceContainer = 2131230786;

            // aapt resource value: 0x7f080043
            public const int balance_currency = 2131230787;

            // aapt resource value: 0x7f080044
            public const int balance_progressBar = 2131230788;

            // aapt resource value: 0x7f080045
            public const int balance_title = 2131230789;

            // aapt resource value: 0x7f080046
            public const int balance_value = 2131230790;

            // aapt resource value: 0x7f080047
            public const int beginning = 2131230791;

            // aapt resource value: 0x7f080001
            public const int BitcoinCurrencyButton = 2131230721;

            // aapt resource value: 0x7f080048
            public const int blocking = 2131230792;

            // aapt resource value: 0x7f080049
            public const int bodyContainer = 2131230793;

            // aapt resource value: 0x7f08004a
            public const int bodyNews = 2131230794;

            // aapt resource value: 0x7f08004b
            public const int bottom = 2131230795;

            // aapt resource value: 0x7f08004c
            public const int box_count = 2131230796;

            // aapt resource value: 0x7f08004d
            public const int btc_sum_image = 2131230797;

            // aapt resource value: 0x7f08004e
            public const int btc_sum_text = 2131230798;

            // aapt resource value: 0x7f08004f
            public const int btnAddCryptoFunds = 2131230799;

            // aapt resource value: 0x7f080050
            public const int btnAddPhone = 2131230800;

            // aapt resource value: 0x7f080051
            public const int btnCancel = 2131230801;

            // aapt resource value: 0x7f080052
            public const int btnCancelOrResetWallet = 2131230802;

            // aapt resource value: 0x7f080053
            public const int btnContinue = 2131230803;

            // aapt resource value: 0x7f080054
            public const int btnCopyToClipboard = 2131230804;

            // aapt resource value: 0x7f080055
            public const int btnOk = 2131230805;

            // aapt resource value: 0x7f080056
            public const int btnOkOrSaveWallet = 2131230806;

            // aapt resource value: 0x7f080057
            public const int btnPlaceSellOrder = 2131230807;

            // aapt resource value: 0x7f080058
            public const int btnRestore = 2131230808;

            // aapt resource value: 0x7f080059
            public const int btnSendCryptoFunds = 2131230809;

            // aapt resource value: 0x7f08005a
            public const int btnShare = 2131230810;

            // aapt resource value: 0x7f08005b
            public const int btnSignIn = 2131230811;

            // aapt resource value: 0x7f08005c
            public const int btnSignUp = 2131230812;

            // aapt resource value: 0x7f08005d
            public const int btnSkipAddPhone = 2131230813;

            // aapt resource value: 0x7f08005e
            public const int btnSupport = 2131230814;

            // aapt resource value: 0x7f08005f
            public const int button = 2131230815;

            // aapt resource value: 0x7f080060
            public const int button0 = 2131230816;

            // aapt resource value: 0x7f080061
            public const int button1 = 2131230817;

            // aapt resource value: 0x7f080062
            public const int button2 = 2131230818;

            // aapt resource value: 0x7f080063
            public const int button3 = 2131230819;

            // aapt resource value: 0x7f080064
            public const int button4 = 2131230820;

            // aapt resource value: 0x7f080065
            public const int button5 = 2131230821;

            // aapt resource value: 0x7f080066
            public const int button6 = 2131230822;

            // aapt resource value: 0x7f080067
            public const int button7 = 2131230823;

            // aapt resource value: 0x7f080068
            public const int button8 = 2131230824;

            // aapt resource value: 0x7f080069
            public const int button9 = 2131230825;

            // aapt resource value: 0x7f08006a
            public const int buttonClear = 2131230826;

            // aapt resource value: 0x7f08006b
            public const int buttonHelp = 2131230827;

            // aapt resource value: 0x7f08006c
            public const int buttonPanel = 2131230828;

            // aapt resource value: 0x7f08006d
            public const int button_add_response = 2131230829;

            // aapt resource value: 0x7f08006e
            public const int button_attachment = 2131230830;

            // aapt resource value: 0x7f08006f
            public const int button_container = 2131230831;

            // aapt resource value: 0x7f080070
            public const int button_login = 2131230832;

            // aapt resource value: 0x7f080071
            public const int button_refresh = 2131230833;

            // aapt resource value: 0x7f080072
            public const int button_send = 2131230834;

            // aapt resource value: 0x7f080073
            public const int button_update = 2131230835;

            // aapt resource value: 0x7f080074
            public const int cancel_action = 2131230836;

            // aapt resource value: 0x7f080075
            public const int cancel_button = 2131230837;

            // aapt resource value: 0x7f080077
            public const int cardholderInput = 2131230839;

            // aapt resource value: 0x7f080076
            public const int cardNumber = 2131230838;

            // aapt resource value: 0x7f080078
            public const int center = 2131230840;

            // aapt resource value: 0x7f080079
            public const int center_horizontal = 2131230841;

            // aapt resource value: 0x7f08007a
            public const int center_vertical = 2131230842;

            // aapt resource value: 0x7f08007c
            public const int checkbox = 2131230844;

            // aapt resource value: 0x7f08007b
            public const int checkBox1 = 2131230843;

            // aapt resource value: 0x7f08007d
            public const int chronometer = 2131230845;

            // aapt resource value: 0x7f08007e
            public const int clip_horizontal = 2131230846;

            // aapt resource value: 0x7f08007f
            public const int clip_vertical = 2131230847;

            // aapt resource value: 0x7f080003
            public const int CloseButton = 2131230723;

            // aapt resource value: 0x7f080080
            public const int code_label = 2131230848;

            // aapt resource value: 0x7f080081
            public const int collapseActionView = 2131230849;

            // aapt resource value: 0x7f080082
            public const int com_facebook_body_frame = 2131230850;

            // aapt resource value: 0x7f080083
            public const int com_facebook_button_xout = 2131230851;

            // aapt resource value: 0x7f080084
            public const int com_facebook_device_auth_instructions = 2131230852;

            // aapt resource value: 0x7f080085
            public const int com_facebook_fragment_container = 2131230853;

            // aapt resource value: 0x7f080086
            public const int com_facebook_login_fragment_progress_bar = 2131230854;

            // aapt resource value: 0x7f080087
            public const int com_facebook_smart_instructions_0 = 2131230855;

            // aapt resource value: 0x7f080088
            public const int com_facebook_smart_instructions_or = 2131230856;

            // aapt resource value: 0x7f080089
            public const int com_facebook_tooltip_bubble_view_bottom_pointer = 2131230857;

            // aapt resource value: 0x7f08008a
            public const int com_facebook_tooltip_bubble_view_text_body = 2131230858;

            // aapt resource value: 0x7f08008b
            public const int com_facebook_tooltip_bubble_view_top_pointer = 2131230859;

            // aapt resource value: 0x7f08008c
            public const int conditionsContainer = 2131230860;

            // aapt resource value: 0x7f08008d
            public const int confirmation_code = 2131230861;

            // aapt resource value: 0x7f08008e
            public const int container = 2131230862;

            // aapt resource value: 0x7f08008f
            public const int containerButton = 2131230863;

            // aapt resource value: 0x7f080004
            public const int ContentContainer = 2131230724;

            // aapt resource value: 0x7f080090
            public const int contentFrame = 2131230864;

            // aapt resource value: 0x7f080091
            public const int contentPanel = 2131230865;

            // aapt resource value: 0x7f080092
            public const int coordinator = 2131230866;

            // aapt resource value: 0x7f080093
            public const int copyCode = 2131230867;

            // aapt resource value: 0x7f080094
            public const int copy_container = 2131230868;

            // aapt resource value: 0x7f080095
            public const int copy_image = 2131230869;

            // aapt resource value: 0x7f080096
            public const int copy_label = 2131230870;

            // aapt resource value: 0x7f080097
            public const int creditCrdButton = 2131230871;

            // aapt resource value: 0x7f080098
            public const int cryptoAddressInput = 2131230872;

            // aapt resource value: 0x7f080002
            public const int CTRL = 2131230722;

            // aapt resource value: 0x7f080005
            public const int CurrencyTab = 2131230725;

            // aapt resource value: 0x7f080099
            public const int custom = 2131230873;

            // aapt resource value: 0x7f08009a
            public const int customPanel = 2131230874;

            // aapt resource value: 0x7f08009b
            public const int custom_toolbar = 2131230875;

            // aapt resource value: 0x7f08009c
            public const int cvvContainer = 2131230876;

            // aapt resource value: 0x7f08009d
            public const int cvvHelpButton = 2131230877;

            // aapt resource value: 0x7f08009e
            public const int cvvInput = 2131230878;

            // aapt resource value: 0x7f08009f
            public const int dark = 2131230879;

            // aapt resource value: 0x7f0800a0
            public const int dateContainer = 2131230880;

            // aapt resource value: 0x7f0800a1
            public const int dateHelpButton = 2131230881;

            // aapt resource value: 0x7f0800a2
            public const int dateInput = 2131230882;

            // aapt resource value: 0x7f0800a3
            public const int date_txt = 2131230883;

            // aapt resource value: 0x7f0800a4
            public const int declineButton = 2131230884;

            // aapt resource value: 0x7f0800a5
            public const int decor_content_parent = 2131230885;

            // aapt resource value: 0x7f0800a6
            public const int default_activity_button = 2131230886;

            // aapt resource value: 0x7f0800a7
            public const int description = 2131230887;

            // aapt resource value: 0x7f080006
            public const int DescriptionContainer = 2131230726;

            // aapt resource value: 0x7f080007
            public const int DescriptionHeaderTextView = 2131230727;

            // aapt resource value: 0x7f080008
            public const int DescriptionTextView = 2131230728;

            // aapt resource value: 0x7f0800a8
            public const int description_text = 2131230888;

            // aapt resource value: 0x7f0800a9
            public const int design_bottom_sheet = 2131230889;

            // aapt resource value: 0x7f0800aa
            public const int design_menu_item_action_area = 2131230890;

            // aapt resource value: 0x7f0800ab
            public const int design_menu_item_action_area_stub = 2131230891;

            // aapt resource value: 0x7f0800ac
            public const int design_menu_item_text = 2131230892;

            // aapt resource value: 0x7f0800ad
            public const int design_navigation_view = 2131230893;

            // aapt resource value: 0x7f0800ae
            public const int disableHome = 2131230894;

            // aapt resource value: 0x7f0800af
            public const int display_always = 2131230895;

            // aapt resource value: 0x7f0800b0
            public const int drawer_layout = 2131230896;

            // aapt resource value: 0x7f0800b1
            public const int edCryptoAddress = 2131230897;

            // aapt resource value: 0x7f0800b2
            public const int edFiatAmount = 2131230898;

            // aapt resource value: 0x7f0800b3
            public const int edFiatSum = 2131230899;

            // aapt resource value: 0x7f0800b4
            public const int edit_query = 2131230900;

            // aapt resource value: 0x7f0800b5
            public const int emailAddressInput = 2131230901;

            // aapt resource value: 0x7f0800b6
            public const int emailInput = 2131230902;

            // aapt resource value: 0x7f0800b7
            public const int end = 2131230903;

            // aapt resource value: 0x7f0800b8
            public const int end_padder = 2131230904;

            // aapt resource value: 0x7f0800b9
            public const int enterAlways = 2131230905;

            // aapt resource value: 0x7f0800ba
            public const int enterAlwaysCollapsed = 2131230906;

            // aapt resource value: 0x7f0800bb
            public const int error_overlay = 2131230907;

            // aapt resource value: 0x7f080009
            public const int EULAContainer = 2131230729;

            // aapt resource value: 0x7f08000a
            public const int EULAHeaderTextView = 2131230730;

            // aapt resource value: 0x7f08000b
            public const int EULATextView = 2131230731;

            // aapt resource value: 0x7f0800bc
            public const int exchangeButton = 2131230908;

            // aapt resource value: 0x7f0800bd
            public const int exchangeContainer = 2131230909;

            // aapt resource value: 0x7f0800be
            public const int exitUntilCollapsed = 2131230910;

            // aapt resource value: 0x7f0800c0
            public const int expanded_menu = 2131230912;

            // aapt resource value: 0x7f0800bf
            public const int expand_activities_button = 2131230911;

            // aapt resource value: 0x7f0800c1
            public const int eyeButton = 2131230913;

            // aapt resource value: 0x7f0800c2
            public const int facebookButton = 2131230914;

            // aapt resource value: 0x7f0800c3
            public const int facebookContaianer = 2131230915;

            // aapt resource value: 0x7f0800c4
            public const int feeInput = 2131230916;

            // aapt resource value: 0x7f0800c5
            public const int fee_label = 2131230917;

            // aapt resource value: 0x7f0800c6
            public const int fill = 2131230918;

            // aapt resource value: 0x7f0800c7
            public const int fill_horizontal = 2131230919;

            // aapt resource value: 0x7f0800c8
            public const int fill_vertical = 2131230920;

            // aapt resource value: 0x7f08000d
            public const int FirstContentTextView = 2131230733;

            // aapt resource value: 0x7f08000e
            public const int FirstHeaderTextView = 2131230734;

            // aapt resource value: 0x7f0800c9
            public const int @fixed = 2131230921;

            // aapt resource value: 0x7f0800ca
            public const int footerContainer = 2131230922;

            // aapt resource value: 0x7f0800cb
            public const int forever = 2131230923;

            // aapt resource value: 0x7f0800cc
            public const int frame_content = 2131230924;

            // aapt resource value: 0x7f0800cd
            public const int frame_menu = 2131230925;

            // aapt resource value: 0x7f0800ce
            public const int fullInstruction = 2131230926;

            // aapt resource value: 0x7f08000c
            public const int FUNCTION = 2131230732;

            // aapt resource value: 0x7f0800cf
            public const int fxRublesButton = 2131230927;

            // aapt resource value: 0x7f0800d0
            public const int ghost_view = 2131230928;

            // aapt resource value: 0x7f0800d1
            public const int got_it_button = 2131230929;

            // aapt resource value: 0x7f0800d2
            public const int hamburgerContainer = 2131230930;

            // aapt resource value: 0x7f0800d3
            public const int headerContainer = 2131230931;

            // aapt resource value: 0x7f0800d4
            public const int helpButton = 2131230932;

            // aapt resource value: 0x7f0800d5
            public const int helpContainer = 2131230933;

            // aapt resource value: 0x7f0800d6
            public const int hero = 2131230934;

            // aapt resource value: 0x7f0800d7
            public const int hero_container = 2131230935;

            // aapt resource value: 0x7f0800d8
            public const int hero_overlay = 2131230936;

            // aapt resource value: 0x7f08000f
            public const int Hint = 2131230735;

            // aapt resource value: 0x7f0800d9
            public const int home = 2131230937;

            // aapt resource value: 0x7f0800da
            public const int homeAsUp = 2131230938;

            // aapt resource value: 0x7f0800db
            public const int icon = 2131230939;

            // aapt resource value: 0x7f0800dc
            public const int icon_group = 2131230940;

            // aapt resource value: 0x7f0800dd
            public const int icon_only = 2131230941;

            // aapt resource value: 0x7f0800de
            public const int ifRoom = 2131230942;

            // aapt resource value: 0x7f0800df
            public const int image = 2131230943;

            // aapt resource value: 0x7f0800e0
            public const int img = 2131230944;

            // aapt resource value: 0x7f0800e1
            public const int imgCustomArrow = 2131230945;

            // aapt resource value: 0x7f0800e2
            public const int imgFlag = 2131230946;

            // aapt resource value: 0x7f0800e3
            public const int imgIndicator = 2131230947;

            // aapt resource value: 0x7f0800e4
            public const int imgIndicatorExtendable = 2131230948;

            // aapt resource value: 0x7f0800e5
            public const int imgQrCode = 2131230949;

            // aapt resource value: 0x7f0800e6
            public const int imgResultPurshase = 2131230950;

            // aapt resource value: 0x7f0800e7
            public const int imgStatusIndicator = 2131230951;

            // aapt resource value: 0x7f0800e8
            public const int imgSuccessTransfer = 2131230952;

            // aapt resource value: 0x7f0800e9
            public const int img_close = 2131230953;

            // aapt resource value: 0x7f0800ea
            public const int img_pin = 2131230954;

            // aapt resource value: 0x7f0800eb
            public const int info = 2131230955;

            // aapt resource value: 0x7f0800ec
            public const int info_layout = 2131230956;

            // aapt resource value: 0x7f0800ed
            public const int inline = 2131230957;

            // aapt resource value: 0x7f080105
            public const int inputsContainer = 2131230981;

            // aapt resource value: 0x7f080106
            public const int inputsWrapper = 2131230982;

            // aapt resource value: 0x7f0800ee
            public const int input_email = 2131230958;

            // aapt resource value: 0x7f0800ef
            public const int input_layout_address = 2131230959;

            // aapt resource value: 0x7f0800f0
            public const int input_layout_btcSum = 2131230960;

            // aapt resource value: 0x7f0800f2
            public const int input_layout_cardholder = 2131230962;

            // aapt resource value: 0x7f0800f1
            public const int input_layout_cardNumber = 2131230961;

            // aapt resource value: 0x7f0800f3
            public const int input_layout_crypto_address = 2131230963;

            // aapt resource value: 0x7f0800f4
            public const int input_layout_cvv = 2131230964;

            // aapt resource value: 0x7f0800f5
            public const int input_layout_date = 2131230965;

            // aapt resource value: 0x7f0800f6
            public const int input_layout_email = 2131230966;

            // aapt resource value: 0x7f0800f7
            public const int input_layout_email_address = 2131230967;

            // aapt resource value: 0x7f0800f8
            public const int input_layout_fee = 2131230968;

            // aapt resource value: 0x7f0800f9
            public const int input_layout_login = 2131230969;

            // aapt resource value: 0x7f0800fa
            public const int input_layout_password = 2131230970;

            // aapt resource value: 0x7f0800fb
            public const int input_layout_phone = 2131230971;

            // aapt resource value: 0x7f0800fc
            public const int input_layout_qiwi_token = 2131230972;

            // aapt resource value: 0x7f0800fd
            public const int input_layout_qiwi_wallet = 2131230973;

            // aapt resource value: 0x7f0800fe
            public const int input_layout_referral_code = 2131230974;

            // aapt resource value: 0x7f0800ff
            public const int input_layout_restore = 2131230975;

            // aapt resource value: 0x7f080100
            public const int input_layout_sum = 2131230976;

            // aapt resource value: 0x7f080101
            public const int input_message = 2131230977;

            // aapt resource value: 0x7f080102
            public const int input_name = 2131230978;

            // aapt resource value: 0x7f080103
            public const int input_password = 2131230979;

            // aapt resource value: 0x7f080104
            public const int input_subject = 2131230980;

            // aapt resource value: 0x7f080107
            public const int italic = 2131230983;

            // aapt resource value: 0x7f080108
            public const int item_touch_helper_previous_elevation = 2131230984;

            // aapt resource value: 0x7f080109
            public const int label = 2131230985;

            // aapt resource value: 0x7f08010a
            public const int label_author = 2131230986;

            // aapt resource value: 0x7f08010b
            public const int label_date = 2131230987;

            // aapt resource value: 0x7f08010c
            public const int label_last_updated = 2131230988;

            // aapt resource value: 0x7f08010d
            public const int label_message = 2131230989;

            // aapt resource value: 0x7f08010e
            public const int label_text = 2131230990;

            // aapt resource value: 0x7f08010f
            public const int label_title = 2131230991;

            // aapt resource value: 0x7f080110
            public const int label_version = 2131230992;

            // aapt resource value: 0x7f080111
            public const int large = 2131230993;

            // aapt resource value: 0x7f080112
            public const int largeLabel = 2131230994;

            // aapt resource value: 0x7f080113
            public const int lastAddressesList = 2131230995;

            // aapt resource value: 0x7f080114
            public const int layout_phone_number_address = 2131230996;

            // aapt resource value: 0x7f080115
            public const int lblInstructions = 2131230997;

            // aapt resource value: 0x7f080116
            public const int left = 2131230998;

            // aapt resource value: 0x7f080117
            public const int light = 2131230999;

            // aapt resource value: 0x7f080118
            public const int line1 = 2131231000;

            // aapt resource value: 0x7f080119
            public const int line3 = 2131231001;

            // aapt resource value: 0x7f08011a
            public const int listMode = 2131231002;

            // aapt resource value: 0x7f08011b
            public const int list_attachments = 2131231003;

            // aapt resource value: 0x7f08011c
            public const int list_feedback_messages = 2131231004;

            // aapt resource value: 0x7f08011d
            public const int list_item = 2131231005;

            // aapt resource value: 0x7f080010
            public const int LitecoinCurrencyButton = 2131230736;

            // aapt resource value: 0x7f08011e
            public const int loadingImage = 2131231006;

            // aapt resource value: 0x7f08011f
            public const int loadingProgressBar = 2131231007;

            // aapt resource value: 0x7f080120
            public const int loadingProgressWheel = 2131231008;

            // aapt resource value: 0x7f080011
            public const int LogInHelpButtonTextView = 2131230737;

            // aapt resource value: 0x7f080012
            public const int LogInHelpTextView = 2131230738;

            // aapt resource value: 0x7f080014
            public const int MainTab = 2131230740;

            // aapt resource value: 0x7f080121
            public const int masked = 2131231009;

            // aapt resource value: 0x7f080122
            public const int media_actions = 2131231010;

            // aapt resource value: 0x7f080123
            public const int menuItemTitle = 2131231011;

            // aapt resource value: 0x7f080124
            public const int menu_button = 2131231012;

            // aapt resource value: 0x7f080125
            public const int menu_copy_container = 2131231013;

            // aapt resource value: 0x7f080126
            public const int menu_copy_image = 2131231014;

            // aapt resource value: 0x7f080127
            public const int menu_header = 2131231015;

            // aapt resource value: 0x7f080128
            public const int menu_item_image = 2131231016;

            // aapt resource value: 0x7f080129
            public const int menu_listview = 2131231017;

            // aapt resource value: 0x7f08012a
            public const int menu_username = 2131231018;

            // aapt resource value: 0x7f08012b
            public const int message = 2131231019;

            // aapt resource value: 0x7f08012c
            public const int messageInput = 2131231020;

            // aapt resource value: 0x7f08012d
            public const int messageLabel = 2131231021;

            // aapt resource value: 0x7f08012e
            public const int message_container = 2131231022;

            // aapt resource value: 0x7f08012f
            public const int messenger_send_button = 2131231023;

            // aapt resource value: 0x7f080013
            public const int META = 2131230739;

            // aapt resource value: 0x7f080130
            public const int middle = 2131231024;

            // aapt resource value: 0x7f080131
            public const int mini = 2131231025;

            // aapt resource value: 0x7f080132
            public const int multiply = 2131231026;

            // aapt resource value: 0x7f080015
            public const int MvvmCrossTagId = 2131230741;

            // aapt resource value: 0x7f080016
            public const int MvxBindingTagUnique = 2131230742;

            // aapt resource value: 0x7f080133
            public const int navigation_header_container = 2131231027;

            // aapt resource value: 0x7f080134
            public const int never = 2131231028;

            // aapt resource value: 0x7f080135
            public const int never_display = 2131231029;

            // aapt resource value: 0x7f080136
            public const int newsDate = 2131231030;

            // aapt resource value: 0x7f080137
            public const int newsTitle = 2131231031;

            // aapt resource value: 0x7f080017
            public const int NewsTitle = 2131230743;

            // aapt resource value: 0x7f080138
            public const int none = 2131231032;

            // aapt resource value: 0x7f080139
            public const int normal = 2131231033;

            // aapt resource value: 0x7f08013a
            public const int notification_background = 2131231034;

            // aapt resource value: 0x7f08013b
            public const int notification_main_column = 2131231035;

            // aapt resource value: 0x7f08013c
            public const int notification_main_column_container = 2131231036;

            // aapt resource value: 0x7f08013d
            public const int open_graph = 2131231037;

            // aapt resource value: 0x7f08013e
            public const int page = 2131231038;

            // aapt resource value: 0x7f08013f
            public const int parallax = 2131231039;

            // aapt resource value: 0x7f080140
            public const int parentPanel = 2131231040;

            // aapt resource value: 0x7f080141
            public const int parent_matrix = 2131231041;

            // aapt resource value: 0x7f080142
            public const int paste_all_money = 2131231042;

            // aapt resource value: 0x7f080143
            public const int paste_all_moneyContainer = 2131231043;

            // aapt resource value: 0x7f080144
            public const int pin = 2131231044;

            // aapt resource value: 0x7f080145
            public const int pin1 = 2131231045;

            // aapt resource value: 0x7f080146
            public const int pin2 = 2131231046;

            // aapt resource value: 0x7f080147
            public const int pin3 = 2131231047;

            // aapt resource value: 0x7f080148
            public const int pin4 = 2131231048;

            // aapt resource value: 0x7f080149
            public const int progressBar = 2131231049;

            // aapt resource value: 0x7f08014a
            public const int progress_bar = 2131231050;

            // aapt resource value: 0x7f08014b
            public const int progress_circular = 2131231051;

            // aapt resource value: 0x7f08014c
            public const int progress_horizontal = 2131231052;

            // aapt resource value: 0x7f08014d
            public const int progress_overlay = 2131231053;

            // aapt resource value: 0x7f08014e
            public const int prompt_text = 2131231054;

            // aapt resource value: 0x7f08014f
            public const int prompt_wrapper = 2131231055;

            // aapt resource value: 0x7f080150
            public const int qrButton = 2131231056;

            // aapt resource value: 0x7f080151
            public const int radio = 2131231057;

            // aapt resource value: 0x7f080152
            public const int rateContainer = 2131231058;

            // aapt resource value: 0x7f080153
            public const int rate_progressBar = 2131231059;

            // aapt resource value: 0x7f080154
            public const int recipient_text = 2131231060;

            // aapt resource value: 0x7f080155
            public const int referralCode = 2131231061;

            // aapt resource value: 0x7f080156
            public const int refferal_conditions = 2131231062;

            // aapt resource value: 0x7f080157
            public const int relative_container = 2131231063;

            // aapt resource value: 0x7f080158
            public const int relative_layout_crypto_address = 2131231064;

            // aapt resource value: 0x7f080159
            public const int relative_layout_email_address = 2131231065;

            // aapt resource value: 0x7f08015a
            public const int rememberCreditcardCheckbox = 2131231066;

            // aapt resource value: 0x7f08015b
            public const int rememberEmailCheckbox = 2131231067;

            // aapt resource value: 0x7f08015c
            public const int reserveContainer = 2131231068;

            // aapt resource value: 0x7f08015d
            public const int reserve_currency = 2131231069;

            // aapt resource value: 0x7f08015e
            public const int reserve_progressBar = 2131231070;

            // aapt resource value: 0x7f08015f
            public const int reserve_title = 2131231071;

            // aapt resource value: 0x7f080160
            public const int reserve_value = 2131231072;

            // aapt resource value: 0x7f080161
            public const int restoreContainer = 2131231073;

            // aapt resource value: 0x7f080162
            public const int reward_label = 2131231074;

            // aapt resource value: 0x7f080163
            public const int right = 2131231075;

            // aapt resource value: 0x7f080164
            public const int right_icon = 2131231076;

            // aapt resource value: 0x7f080165
            public const int right_side = 2131231077;

            // aapt resource value: 0x7f080166
            public const int rootContainer = 2131231078;

            // aapt resource value: 0x7f080167
            public const int rvNews = 2131231079;

            // aapt resource value: 0x7f080168
            public const int rvNotifications = 2131231080;

            // aapt resource value: 0x7f080169
            public const int rvOrders = 2131231081;

            // aapt resource value: 0x7f08016a
            public const int saveCardContainer = 2131231082;

            // aapt resource value: 0x7f08016b
            public const int save_image_matrix = 2131231083;

            // aapt resource value: 0x7f08016c
            public const int save_non_transition_alpha = 2131231084;

            // aapt resource value: 0x7f08016d
            public const int save_scale_type = 2131231085;

            // aapt resource value: 0x7f08016e
            public const int sbAmountCryptoCurrency = 2131231086;

            // aapt resource value: 0x7f08016f
            public const int sbAmountFiatCurrency = 2131231087;

            // aapt resource value: 0x7f080170
            public const int screen = 2131231088;

            // aapt resource value: 0x7f080171
            public const int scroll = 2131231089;

            // aapt resource value: 0x7f080175
            public const int scrollable = 2131231093;

            // aapt resource value: 0x7f080172
            public const int scrollIndicatorDown = 2131231090;

            // aapt resource value: 0x7f080173
            public const int scrollIndicatorUp = 2131231091;

            // aapt resource value: 0x7f080174
            public const int scrollView = 2131231092;

            // aapt resource value: 0x7f080176
            public const int search_badge = 2131231094;

            // aapt resource value: 0x7f080177
            public const int search_bar = 2131231095;

            // aapt resource value: 0x7f080178
            public const int search_button = 2131231096;

            // aapt resource value: 0x7f080179
            public const int search_close_btn = 2131231097;

            // aapt resource value: 0x7f08017a
            public const int search_edit_frame = 2131231098;

            // aapt resource value: 0x7f08017b
            public const int search_go_btn = 2131231099;

            // aapt resource value: 0x7f08017c
            public const int search_mag_icon = 2131231100;

            // aapt resource value: 0x7f08017d
            public const int search_plate = 2131231101;

            // aapt resource value: 0x7f08017e
            public const int search_src_text = 2131231102;

            // aapt resource value: 0x7f08017f
            public const int search_voice_btn = 2131231103;

            // aapt resource value: 0x7f08001a
            public const int SecondContentTextView = 2131230746;

            // aapt resource value: 0x7f08001b
            public const int SecondHeaderTextView = 2131230747;

            // aapt resource value: 0x7f080180
            public const int select_dialog_listview = 2131231104;

            // aapt resource value: 0x7f080181
            public const int sendButton = 2131231105;

            // aapt resource value: 0x7f080182
            public const int sendContainer = 2131231106;

            // aapt resource value: 0x7f080183
            public const int sendFundsButton = 2131231107;

            // aapt resource value: 0x7f080184
            public const int sendFundsContainer = 2131231108;

            // aapt resource value: 0x7f080018
            public const int SHIFT = 2131230744;

            // aapt resource value: 0x7f080185
            public const int shortcut = 2131231109;

            // aapt resource value: 0x7f080186
            public const int showCustom = 2131231110;

            // aapt resource value: 0x7f080187
            public const int showHome = 2131231111;

            // aapt resource value: 0x7f080188
            public const int showTitle = 2131231112;

            // aapt resource value: 0x7f08001c
            public const int SignInButton = 2131230748;

            // aapt resource value: 0x7f080189
            public const int signInContainer = 2131231113;

            // aapt resource value: 0x7f08018a
            public const int signUpButton = 2131231114;

            // aapt resource value: 0x7f08018b
            public const int signUpContainer = 2131231115;

            // aapt resource value: 0x7f08018c
            public const int small = 2131231116;

            // aapt resource value: 0x7f08018d
            public const int smallLabel = 2131231117;

            // aapt resource value: 0x7f08018e
            public const int snackbar_action = 2131231118;

            // aapt resource value: 0x7f08018f
            public const int snackbar_text = 2131231119;

            // aapt resource value: 0x7f080190
            public const int snap = 2131231120;

            // aapt resource value: 0x7f080191
            public const int spacer = 2131231121;

            // aapt resource value: 0x7f080192
            public const int spinnerCountries = 2131231122;

            // aapt resource value: 0x7f080193
            public const int spinnerCurrencies = 2131231123;

            // aapt resource value: 0x7f080194
            public const int split_action_bar = 2131231124;

            // aapt resource value: 0x7f080195
            public const int src_atop = 2131231125;

            // aapt resource value: 0x7f080196
            public const int src_in = 2131231126;

            // aapt resource value: 0x7f080197
            public const int src_over = 2131231127;

            // aapt resource value: 0x7f080198
            public const int standard = 2131231128;

            // aapt resource value: 0x7f080199
            public const int start = 2131231129;

            // aapt resource value: 0x7f08019a
            public const int status_bar_latest_event_content = 2131231130;

            // aapt resource value: 0x7f08019b
            public const int submenuarrow = 2131231131;

            // aapt resource value: 0x7f08019c
            public const int submit_area = 2131231132;

            // aapt resource value: 0x7f08019d
            public const int sumBtcInput = 2131231133;

            // aapt resource value: 0x7f08019e
            public const int sumFundsInput = 2131231134;

            // aapt resource value: 0x7f08019f
            public const int sumInput = 2131231135;

            // aapt resource value: 0x7f080019
            public const int SYM = 2131230745;

            // aapt resource value: 0x7f0801a0
            public const int tabMode = 2131231136;

            // aapt resource value: 0x7f0801a1
            public const int tag_transition_group = 2131231137;

            // aapt resource value: 0x7f0801a3
            public const int terminalslocationlink = 2131231139;

            // aapt resource value: 0x7f0801a4
            public const int terminalslocationlink_container = 2131231140;

            // aapt resource value: 0x7f0801a2
            public const int terminalslocation_image = 2131231138;

            // aapt resource value: 0x7f08001d
            public const int TetherCurrencyButton = 2131230749;

            // aapt resource value: 0x7f0801a5
            public const int text = 2131231141;

            // aapt resource value: 0x7f0801a6
            public const int text2 = 2131231142;

            // aapt resource value: 0x7f0801a7
            public const int textAreaScroller = 2131231143;

            // aapt resource value: 0x7f0801af
            public const int textinput_counter = 2131231151;

            // aapt resource value: 0x7f0801b0
            public const int textinput_error = 2131231152;

            // aapt resource value: 0x7f0801a8
            public const int textMore = 2131231144;

            // aapt resource value: 0x7f0801a9
            public const int textSpacerNoButtons = 2131231145;

            // aapt resource value: 0x7f0801aa
            public const int textSpacerNoTitle = 2131231146;

            // aapt resource value: 0x7f0801ab
            public const int textView1 = 2131231147;

            // aapt resource value: 0x7f0801ac
            public const int textViewStatus = 2131231148;

            // aapt resource value: 0x7f0801b1
            public const int textview_rate_label = 2131231153;

            // aapt resource value: 0x7f0801ad
            public const int text_headline = 2131231149;

            // aapt resource value: 0x7f0801ae
            public const int text_input_password_toggle = 2131231150;

            // aapt resource value: 0x7f0801b2
            public const int time = 2131231154;

            // aapt resource value: 0x7f0801b3
            public const int title = 2131231155;

            // aapt resource value: 0x7f0801b4
            public const int titleDividerNoCustom = 2131231156;

            // aapt resource value: 0x7f0801b5
            public const int title_template = 2131231157;

            // aapt resource value: 0x7f0801b6
            public const int toolbarAcceptButton = 2131231158;

            // aapt resource value: 0x7f0801b7
            public const int toolbarAddFundsButton = 2131231159;

            // aapt resource value: 0x7f0801b8
            public const int toolbarAttachButton = 2131231160;

            // aapt resource value: 0x7f0801b9
            public const int toolbarLoginButton = 2131231161;

            // aapt resource value: 0x7f0801ba
            public const int toolbarReadAll = 2131231162;

            // aapt resource value: 0x7f0801bb
            public const int toolbarRestoreButton = 2131231163;

            // aapt resource value: 0x7f0801bc
            public const int toolbarSendButton = 2131231164;

            // aapt resource value: 0x7f0801bd
            public const int toolbarSendFundsButton = 2131231165;

            // aapt resource value: 0x7f0801be
            public const int toolbarSignupButton = 2131231166;

            // aapt resource value: 0x7f0801bf
            public const int top = 2131231167;

            // aapt resource value: 0x7f0801c0
            public const int topPanel = 2131231168;

            // aapt resource value: 0x7f0801c1
            public const int touch_outside = 2131231169;

            // aapt resource value: 0x7f0801c9
            public const int transactions_listview = 2131231177;

            // aapt resource value: 0x7f0801c2
            public const int transaction_balance_value = 2131231170;

            // aapt resource value: 0x7f0801c3
            public const int transaction_balance_view = 2131231171;

            // aapt resource value: 0x7f0801c4
            public const int transaction_status_confirmed_timer = 2131231172;

            // aapt resource value: 0x7f0801c5
            public const int transaction_status_image = 2131231173;

            // aapt resource value: 0x7f0801c6
            public const int transaction_status_layout = 2131231174;

            // aapt resource value: 0x7f0801c7
            public const int transaction_status_pending_timer = 2131231175;

            // aapt resource value: 0x7f0801c8
            public const int transaction_status_text_status = 2131231176;

            // aapt resource value: 0x7f0801ca
            public const int transition_current_scene = 2131231178;

            // aapt resource value: 0x7f0801cb
            public const int transition_layout_save = 2131231179;

            // aapt resource value: 0x7f0801cc
            public const int transition_position = 2131231180;

            // aapt resource value: 0x7f0801cd
            public const int transition_scene_layoutid_cache = 2131231181;

            // aapt resource value: 0x7f0801ce
            public const int transition_transform = 2131231182;

            // aapt resource value: 0x7f0801cf
            public const int tvAmount = 2131231183;

            // aapt resource value: 0x7f0801d0
            public const int tvAmountCrytoCurrencyLabel = 2131231184;

            // aapt resource value: 0x7f0801d1
            public const int tvAmountCurrency = 2131231185;

            // aapt resource value: 0x7f0801d2
            public const int tvAmountLabel = 2131231186;

            // aapt resource value: 0x7f0801d3
            public const int tvAmountReceivedCurrency = 2131231187;

            // aapt resource value: 0x7f0801d4
            public const int tvAmoutReceived = 2131231188;

            // aapt resource value: 0x7f0801d5
            public const int tvAmoutReceivedLabel = 2131231189;

            // aapt resource value: 0x7f0801d6
            public const int tvBalance = 2131231190;

            // aapt resource value: 0x7f0801d7
            public const int tvBalanceCurrency = 2131231191;

            // aapt resource value: 0x7f0801d8
            public const int tvBody = 2131231192;

            // aapt resource value: 0x7f0801d9
            public const int tvCodePhrase = 2131231193;

            // aapt resource value: 0x7f0801da
            public const int tvCodePhraseTitle = 2131231194;

            // aapt resource value: 0x7f0801db
            public const int tvCountry = 2131231195;

            // aapt resource value: 0x7f0801dc
            public const int tvCryptoCurrency = 2131231196;

            // aapt resource value: 0x7f0801dd
            public const int tvCurrencyName = 2131231197;

            // aapt resource value: 0x7f0801de
            public const int tvDate = 2131231198;

            // aapt resource value: 0x7f0801df
            public const int tvDescription = 2131231199;

            // aapt resource value: 0x7f0801e0
            public const int tvDropdownCode = 2131231200;

            // aapt resource value: 0x7f0801e1
            public const int tvFeeCurrency = 2131231201;

            // aapt resource value: 0x7f0801e2
            public const int tvFeeLabel = 2131231202;

            // aapt resource value: 0x7f0801e3
            public const int tvFeeSum = 2131231203;

            // aapt resource value: 0x7f0801e4
            public const int tvFiatAmountLabel = 2131231204;

            // aapt resource value: 0x7f0801e5
            public const int tvFiatCurrency = 2131231205;

            // aapt resource value: 0x7f0801e6
            public const int tvFiatSumLabel = 2131231206;

            // aapt resource value: 0x7f0801e7
            public const int tvIndicator = 2131231207;

            // aapt resource value: 0x7f0801e8
            public const int tvLetterCode = 2131231208;

            // aapt resource value: 0x7f0801e9
            public const int tvNoteOne = 2131231209;

            // aapt resource value: 0x7f0801ea
            public const int tvNoteTwo = 2131231210;

            // aapt resource value: 0x7f0801eb
            public const int tvPhone = 2131231211;

            // aapt resource value: 0x7f0801ec
            public const int tvPhoneCode = 2131231212;

            // aapt resource value: 0x7f0801ed
            public const int tvPhoneNumberLabel = 2131231213;

            // aapt resource value: 0x7f0801ee
            public const int tvPurchaseAmount = 2131231214;

            // aapt resource value: 0x7f0801ef
            public const int tvQiwiWallet = 2131231215;

            // aapt resource value: 0x7f0801f0
            public const int tvQiwiWalletTitle = 2131231216;

            // aapt resource value: 0x7f0801f1
            public const int tvQrCodeInformation = 2131231217;

            // aapt resource value: 0x7f0801f2
            public const int tvRate = 2131231218;

            // aapt resource value: 0x7f0801f3
            public const int tvRateCurrency = 2131231219;

            // aapt resource value: 0x7f0801f4
            public const int tvRateLabel = 2131231220;

            // aapt resource value: 0x7f0801f5
            public const int tvRateTitle = 2131231221;

            // aapt resource value: 0x7f0801f6
            public const int tvRead = 2131231222;

            // aapt resource value: 0x7f0801f7
            public const int tvRemainder = 2131231223;

            // aapt resource value: 0x7f0801f8
            public const int tvRemainderCurrency = 2131231224;

            // aapt resource value: 0x7f0801f9
            public const int tvResultLabel = 2131231225;

            // aapt resource value: 0x7f0801fa
            public const int tvRuleOne = 2131231226;

            // aapt resource value: 0x7f0801fb
            public const int tvRuleTitle = 2131231227;

            // aapt resource value: 0x7f0801fc
            public const int tvRuleTwo = 2131231228;

            // aapt resource value: 0x7f0801fd
            public const int tvSumCryptoCurrency = 2131231229;

            // aapt resource value: 0x7f0801fe
            public const int tvSumm = 2131231230;

            // aapt resource value: 0x7f0801ff
            public const int tvSummTitle = 2131231231;

            // aapt resource value: 0x7f080200
            public const int tvTime = 2131231232;

            // aapt resource value: 0x7f080201
            public const int tvTimerCode = 2131231233;

            // aapt resource value: 0x7f080202
            public const int tvTitle = 2131231234;

            // aapt resource value: 0x7f080203
            public const int txtLogin = 2131231235;

            // aapt resource value: 0x7f080204
            public const int txtPassword = 2131231236;

            // aapt resource value: 0x7f080205
            public const int txtQiwiToken = 2131231237;

            // aapt resource value: 0x7f080206
            public const int txtQiwiWallet = 2131231238;

            // aapt resource value: 0x7f080207
            public const int txtRestore = 2131231239;

            // aapt resource value: 0x7f080208
            public const int txtRueFour = 2131231240;

            // aapt resource value: 0x7f080209
            public const int txtRueOne = 2131231241;

            // aapt resource value: 0x7f08020a
            public const int txtRueThree = 2131231242;

            // aapt resource value: 0x7f08020b
            public const int txtRueTwo = 2131231243;

            // aapt resource value: 0x7f08020c
            public const int txt_attachment_name = 2131231244;

            // aapt resource value: 0x7f08020d
            public const int txt_attachment_size = 2131231245;

            // aapt resource value: 0x7f08020e
            public const int uniform = 2131231246;

            // aapt resource value: 0x7f08020f
            public const int unknown = 2131231247;

            // aapt resource value: 0x7f080210
            public const int up = 2131231248;

            // aapt resource value: 0x7f080211
            public const int useLogo = 2131231249;

            // aapt resource value: 0x7f080212
            public const int verifyIndicator = 2131231250;

            // aapt resource value: 0x7f080213
            public const int view_header = 2131231251;

            // aapt resource value: 0x7f080214
            public const int view_offset_helper = 2131231252;

            // aapt resource value: 0x7f080215
            public const int visible = 2131231253;

            // aapt resource value: 0x7f080216
            public const int webView = 2131231254;

            // aapt resource value: 0x7f080217
            public const int web_update_details = 2131231255;

            // aapt resource value: 0x7f080218
            public const int wide = 2131231256;

            // aapt resource value: 0x7f080219
            public const int withText = 2131231257;

            // aapt resource value: 0x7f08021b
            public const int wrapper_attachments = 2131231259;

            // aapt resource value: 0x7f08021c
            public const int wrapper_feedback = 2131231260;

            // aapt resource value: 0x7f08021d
            public const int wrapper_feedback_scroll = 2131231261;

            // aapt resource value: 0x7f08021e
            public const int wrapper_messages = 2131231262;

            // aapt resource value: 0x7f08021f
            public const int wrapper_messages_buttons = 2131231263;

            // aapt resource value: 0x7f08021a
            public const int wrap_content = 2131231258;

            // aapt resource value: 0x7f080220
            public const int add_funds_copy_account = 2131231264;

            // aapt resource value: 0x7f080221
            public const int amountPaidInput = 2131231265;

            // aapt resource value: 0x7f080222
            public const int amountPaidInputLayout = 2131231266;

            // aapt resource value: 0x7f080223
            public const int amountReceivedInput = 2131231267;

            // aapt resource value: 0x7f080224
            public const int amountReceivedInputLayout = 2131231268;

            // aapt resource value: 0x7f080225
            public const int attachments = 2131231269;

            // aapt resource value: 0x7f080226
            public const int bank_card_top_panel = 2131231270;

            // aapt resource value: 0x7f080227
            public const int bt_next = 2131231271;

            // aapt resource value: 0x7f080228
            public const int btc_value_wrapper = 2131231272;

            // aapt resource value: 0x7f080229
            public const int btcBtn = 2131231273;

            // aapt resource value: 0x7f08022a
            public const int btcSumWrapper = 2131231274;

            // aapt resource value: 0x7f08022b
            public const int btn0 = 2131231275;

            // aapt resource value: 0x7f08022c
            public const int btn1 = 2131231276;

            // aapt resource value: 0x7f08022d
            public const int btn2 = 2131231277;

            // aapt resource value: 0x7f08022e
            public const int btn3 = 2131231278;

            // aapt resource value: 0x7f08022f
            public const int btn4 = 2131231279;

            // aapt resource value: 0x7f080230
            public const int btn5 = 2131231280;

            // aapt resource value: 0x7f080231
            public const int btn6 = 2131231281;

            // aapt resource value: 0x7f080232
            public const int btn7 = 2131231282;

            // aapt resource value: 0x7f080233
            public const int btn8 = 2131231283;

            // aapt resource value: 0x7f080234
            public const int btn9 = 2131231284;

            // aapt resource value: 0x7f080235
            public const int btn_sign_up = 2131231285;

            // aapt resource value: 0x7f080236
            public const int btnFacebookCustom = 2131231286;

            // aapt resource value: 0x7f080237
            public const int btnRestorePassword = 2131231287;

            // aapt resource value: 0x7f080238
            public const int btnShowHideText = 2131231288;

            // aapt resource value: 0x7f080239
            public const int btnSignInWithFacebook = 2131231289;

            // aapt resource value: 0x7f08023a
            public const int buttonOpenMenu = 2131231290;

            // aapt resource value: 0x7f08023b
            public const int card_funds_wrapper = 2131231291;

            // aapt resource value: 0x7f08023c
            public const int card_holder_wrapper = 2131231292;

            // aapt resource value: 0x7f08023d
            public const int cardHolderInput = 2131231293;

            // aapt resource value: 0x7f08023e
            public const int cardHolderWrapper = 2131231294;

            // aapt resource value: 0x7f08023f
            public const int cardNumberInput = 2131231295;

            // aapt resource value: 0x7f080240
            public const int cardNumberWrapper = 2131231296;

            // aapt resource value: 0x7f080241
            public const int confirm_add_funds = 2131231297;

            // aapt resource value: 0x7f080242
            public const int constrBtcSumImg = 2131231298;

            // aapt resource value: 0x7f080243
            public const int containerTitle = 2131231299;

            // aapt resource value: 0x7f080244
            public const int content_frame = 2131231300;

            // aapt resource value: 0x7f080245
            public const int ContentPageFrame = 2131231301;

            // aapt resource value: 0x7f080246
            public const int copy_button_container = 2131231302;

            // aapt resource value: 0x7f080247
            public const int creditCardButton = 2131231303;

            // aapt resource value: 0x7f080248
            public const int creditCardHelpButton = 2131231304;

            // aapt resource value: 0x7f080249
            public const int creditCardInfoButton = 2131231305;

            // aapt resource value: 0x7f08024a
            public const int cvvWrapper = 2131231306;

            // aapt resource value: 0x7f08024b
            public const int emailField = 2131231307;

            // aapt resource value: 0x7f08024c
            public const int et_phone_number = 2131231308;

            // aapt resource value: 0x7f08024d
            public const int fennoVexValue = 2131231309;

            // aapt resource value: 0x7f08024e
            public const int fragment_content = 2131231310;

            // aapt resource value: 0x7f08024f
            public const int fullDescriptionTextView = 2131231311;

            // aapt resource value: 0x7f080250
            public const int funds_wrapper = 2131231312;

            // aapt resource value: 0x7f080251
            public const int fundsSumInput = 2131231313;

            // aapt resource value: 0x7f080252
            public const int fundsTypes = 2131231314;

            // aapt resource value: 0x7f080253
            public const int fxrBtn = 2131231315;

            // aapt resource value: 0x7f080254
            public const int fxRublesBtn = 2131231316;

            // aapt resource value: 0x7f080255
            public const int helpView = 2131231317;

            // aapt resource value: 0x7f080256
            public const int home_panel_container = 2131231318;

            // aapt resource value: 0x7f080257
            public const int id_root_layout = 2131231319;

            // aapt resource value: 0x7f080258
            public const int id_toolbar = 2131231320;

            // aapt resource value: 0x7f080259
            public const int imageArrow = 2131231321;

            // aapt resource value: 0x7f08025a
            public const int imageStatusIndicator = 2131231322;

            // aapt resource value: 0x7f08025b
            public const int imgState = 2131231323;

            // aapt resource value: 0x7f08025c
            public const int initProgress = 2131231324;

            // aapt resource value: 0x7f08025d
            public const int layout = 2131231325;

            // aapt resource value: 0x7f08025e
            public const int link_image_icon = 2131231326;

            // aapt resource value: 0x7f08025f
            public const int link_text = 2131231327;

            // aapt resource value: 0x7f080260
            public const int login_field = 2131231328;

            // aapt resource value: 0x7f080261
            public const int loginField = 2131231329;

            // aapt resource value: 0x7f080262
            public const int loginInput = 2131231330;

            // aapt resource value: 0x7f080263
            public const int logon_eye = 2131231331;

            // aapt resource value: 0x7f080264
            public const int logon_login_text_input_layout = 2131231332;

            // aapt resource value: 0x7f080265
            public const int logon_password_text_input_layout = 2131231333;

            // aapt resource value: 0x7f080266
            public const int ltcBtn = 2131231334;

            // aapt resource value: 0x7f080267
            public const int LVmessagesList = 2131231335;

            // aapt resource value: 0x7f080268
            public const int LVtransactionList = 2131231336;

            // aapt resource value: 0x7f080269
            public const int menu_panel_container = 2131231337;

            // aapt resource value: 0x7f08026a
            public const int menuFrame = 2131231338;

            // aapt resource value: 0x7f08026b
            public const int message_input = 2131231339;

            // aapt resource value: 0x7f08026c
            public const int message_label = 2131231340;

            // aapt resource value: 0x7f08026d
            public const int messageContainer = 2131231341;

            // aapt resource value: 0x7f08026e
            public const int newsBody = 2131231342;

            // aapt resource value: 0x7f08026f
            public const int newsImage = 2131231343;

            // aapt resource value: 0x7f080270
            public const int nextProgress = 2131231344;

            // aapt resource value: 0x7f080271
            public const int password_field = 2131231345;

            // aapt resource value: 0x7f080272
            public const int passwordField = 2131231346;

            // aapt resource value: 0x7f080273
            public const int passwordInput = 2131231347;

            // aapt resource value: 0x7f080274
            public const int paymentType = 2131231348;

            // aapt resource value: 0x7f080275
            public const int percentFundsSum = 2131231349;

            // aapt resource value: 0x7f080276
            public const int photo_video_web_view = 2131231350;

            // aapt resource value: 0x7f080277
            public const int qiwiTokenEditText = 2131231351;

            // aapt resource value: 0x7f080278
            public const int rateTextView = 2131231352;

            // aapt resource value: 0x7f080279
            public const int referral_code_field = 2131231353;

            // aapt resource value: 0x7f08027a
            public const int referral_code_layout = 2131231354;

            // aapt resource value: 0x7f08027b
            public const int registration_toolbar = 2131231355;

            // aapt resource value: 0x7f08027c
            public const int rightArrow = 2131231356;

            // aapt resource value: 0x7f08027d
            public const int RootNavigation = 2131231357;

            // aapt resource value: 0x7f08027e
            public const int ruleTwoTextView = 2131231358;

            // aapt resource value: 0x7f08027f
            public const int send_invite_button = 2131231359;

            // aapt resource value: 0x7f080280
            public const int spinner_counties = 2131231360;

            // aapt resource value: 0x7f080281
            public const int sumWrapper = 2131231361;

            // aapt resource value: 0x7f080282
            public const int textViewBody = 2131231362;

            // aapt resource value: 0x7f080283
            public const int textViewDate = 2131231363;

            // aapt resource value: 0x7f080284
            public const int textViewTitle = 2131231364;

            // aapt resource value: 0x7f080285
            public const int toolbar = 2131231365;

            // aapt resource value: 0x7f080286
            public const int transactionAccepted = 2131231366;

            // aapt resource value: 0x7f080287
            public const int transactionBalance = 2131231367;

            // aapt resource value: 0x7f080288
            public const int transactionNumber = 2131231368;

            // aapt resource value: 0x7f080289
            public const int transactionPendingCaption = 2131231369;

            // aapt resource value: 0x7f08028a
            public const int transactionPendingTimer = 2131231370;

            // aapt resource value: 0x7f08028b
            public const int transactionStatusContainer = 2131231371;

            // aapt resource value: 0x7f08028c
            public const int transactionStatusTextStatus = 2131231372;

            // aapt resource value: 0x7f08028d
            public const int transactionTypeDescription = 2131231373;

            // aapt resource value: 0x7f08028e
            public const int transferButton = 2131231374;

            // aapt resource value: 0x7f08028f
            public const int transferHelpButton = 2131231375;

            // aapt resource value: 0x7f080290
            public const int transferInfoButton = 2131231376;

            // aapt resource value: 0x7f080291
            public const int tv_number_label = 2131231377;

            // aapt resource value: 0x7f080292
            public const int tvCopyAddress = 2131231378;

            // aapt resource value: 0x7f080293
            public const int tvPhoneAsserted = 2131231379;

            // aapt resource value: 0x7f080294
            public const int usdtBtn = 2131231380;

            // aapt resource value: 0x7f080295
            public const int UserEmail = 2131231381;

            // aapt resource value: 0x7f080296
            public const int userEmailLayout = 2131231382;

            // aapt resource value: 0x7f080297
            public const int validTillInput = 2131231383;

            // aapt resource value: 0x7f080298
            public const int validTillWrapper = 2131231384;

            // aapt resource value: 0x7f080299
            public const int vTexInL_phone_validator = 2131231385;

            // aapt resource value: 0x7f08029a
            public const int WarningToolbar = 2131231386;

            // aapt resource value: 0x7f08029b
            public const int wvTransaction = 2131231387;
            
            static Id() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        #endregion

        #region number resources
        public class Integer {

            // aapt resource value: 0x7f090000
            public const int abc_config_activityDefaultDur = 2131296256;

            // aapt resource value: 0x7f090001
            public const int abc_config_activityShortDur = 2131296257;

            // aapt resource value: 0x7f090002
            public const int app_bar_elevation_anim_duration = 2131296258;

            // aapt resource value: 0x7f090003
            public const int bottom_sheet_slide_duration = 2131296259;

            // aapt resource value: 0x7f090004
            public const int cancel_button_image_alpha = 2131296260;

            // aapt resource value: 0x7f090005
            public const int config_tooltipAnimTime = 2131296261;

            // aapt resource value: 0x7f090006
            public const int design_snackbar_text_max_lines = 2131296262;

            // aapt resource value: 0x7f090007
            public const int google_play_services_version = 2131296263;

            // aapt resource value: 0x7f090008
            public const int hide_password_duration = 2131296264;

            // aapt resource value: 0x7f090009
            public const int show_password_duration = 2131296265;

            // aapt resource value: 0x7f09000a
            public const int status_bar_notification_info_maxnum = 2131296266;
            static Integer() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer() {
            }
        }

        #endregion

        #region layout resources
        public class Layout {

            // aapt resource value: 0x7f0a0000
            public const int abc_action_bar_title_item = 2131361792;

            // aapt resource value: 0x7f0a0001
            public const int abc_action_bar_up_container = 2131361793;

            // aapt resource value: 0x7f0a0002
            public const int abc_action_menu_item_layout = 2131361794;

            // aapt resource value: 0x7f0a0003
            public const int abc_action_menu_layout = 2131361795;

            // aapt resource value: 0x7f0a0004
            public const int abc_action_mode_bar = 2131361796;

            // aapt resource value: 0x7f0a0005
            public const int abc_action_mode_close_item_material = 2131361797;

            // aapt resource value: 0x7f0a0006
            public const int abc_activity_chooser_view = 2131361798;

            // aapt resource value: 0x7f0a0007
            public const int abc_activity_chooser_view_list_item = 2131361799;

            // aapt resource value: 0x7f0a0008
            public const int abc_alert_dialog_button_bar_material = 2131361800;

            // aapt resource value: 0x7f0a0009
            public const int abc_alert_dialog_material = 2131361801;

            // aapt resource value: 0x7f0a000a
            public const int abc_alert_dialog_title_material = 2131361802;

            // aapt resource value: 0x7f0a000b
            public const int abc_dialog_title_material = 2131361803;

            // aapt resource value: 0x7f0a000c
            public const int abc_expanded_menu_layout = 2131361804;

            // aapt resource value: 0x7f0a000d
            public const int abc_list_menu_item_checkbox = 2131361805;

            // aapt resource value: 0x7f0a000e
            public const int abc_list_menu_item_icon = 2131361806;

            // aapt resource value: 0x7f0a000f
            public const int abc_list_menu_item_layout = 2131361807;

            // aapt resource value: 0x7f0a0010
            public const int abc_list_menu_item_radio = 2131361808;

            // aapt resource value: 0x7f0a0011
            public const int abc_popup_menu_header_item_layout = 2131361809;

            // aapt resource value: 0x7f0a0012
            public const int abc_popup_menu_item_layout = 2131361810;

            // aapt resource value: 0x7f0a0013
            public const int abc_screen_content_include = 2131361811;

            // aapt resource value: 0x7f0a0014
            public const int abc_screen_simple = 2131361812;

            // aapt resource value: 0x7f0a0015
            public const int abc_screen_simple_overlay_action_mode = 2131361813;

            // aapt resource value: 0x7f0a0016
            public const int abc_screen_toolbar = 2131361814;

            // aapt resource value: 0x7f0a0017
            public const int abc_search_dropdown_item_icons_2line = 2131361815;

            // aapt resource value: 0x7f0a0018
            public const int abc_search_view = 2131361816;

            // aapt resource value: 0x7f0a0019
            public const int abc_select_dialog_material = 2131361817;

            // aapt resource value: 0x7f0a001a
            public const int activity_container = 2131361818;

            // aapt resource value: 0x7f0a001b
            public const int com_facebook_activity_layout = 2131361819;

            // aapt resource value: 0x7f0a001c
            public const int com_facebook_device_auth_dialog_fragment = 2131361820;

            // aapt resource value: 0x7f0a001d
            public const int com_facebook_login_fragment = 2131361821;

            // aapt resource value: 0x7f0a001e
            public const int com_facebook_smart_device_dialog_fragment = 2131361822;

            // aapt resource value: 0x7f0a001f
            public const int com_facebook_tooltip_bubble = 2131361823;

            // aapt resource value: 0x7f0a0020
            public const int customPrompt = 2131361824;

            // aapt resource value: 0x7f0a0021
            public const int design_bottom_navigation_item = 2131361825;

            // aapt resource value: 0x7f0a0022
            public const int design_bottom_sheet_dialog = 2131361826;

            // aapt resource value: 0x7f0a0023
            public const int design_layout_snackbar = 2131361827;

            // aapt resource value: 0x7f0a0024
            public const int design_layout_snackbar_include = 2131361828;

            // aapt resource value: 0x7f0a0025
            public const int design_layout_tab_icon = 2131361829;

            // aapt resource value: 0x7f0a0026
            public const int design_layout_tab_text = 2131361830;

            // aapt resource value: 0x7f0a0027
            public const int design_menu_item_action_area = 2131361831;

            // aapt resource value: 0x7f0a0028
            public const int design_navigation_item = 2131361832;

            // aapt resource value: 0x7f0a0029
            public const int design_navigation_item_header = 2131361833;

            // aapt resource value: 0x7f0a002a
            public const int design_navigation_item_separator = 2131361834;

            // aapt resource value: 0x7f0a002b
            public const int design_navigation_item_subheader = 2131361835;

            // aapt resource value: 0x7f0a002c
            public const int design_navigation_menu = 2131361836;

            // aapt resource value: 0x7f0a002d
            public const int design_navigation_menu_item = 2131361837;

            // aapt resource value: 0x7f0a002e
            public const int design_text_input_password_icon = 2131361838;

            // aapt resource value: 0x7f0a002f
            public const int dialog_buy_result_order = 2131361839;

            // aapt resource value: 0x7f0a0030
            public const int dialog_create_edit_order = 2131361840;

            // aapt resource value: 0x7f0a0031
            public const int dialog_order_buying = 2131361841;

            // aapt resource value: 0x7f0a0032
            public const int dialog_qiwi_wallet_binding = 2131361842;

            // aapt resource value: 0x7f0a0033
            public const int EULAView = 2131361843;

            // aapt resource value: 0x7f0a0034
            public const int field_phone = 2131361844;

            // aapt resource value: 0x7f0a0035
            public const int fragment_add_phone = 2131361845;

            // aapt resource value: 0x7f0a0036
            public const int fragment_bank_card = 2131361846;

            // aapt resource value: 0x7f0a0037
            public const int fragment_buy_order = 2131361847;

            // aapt resource value: 0x7f0a0038
            public const int fragment_currency_reception = 2131361848;

            // aapt resource value: 0x7f0a0039
            public const int fragment_exchange = 2131361849;

            // aapt resource value: 0x7f0a003a
            public const int fragment_helpdetailed = 2131361850;

            // aapt resource value: 0x7f0a003b
            public const int fragment_helpreference = 2131361851;

            // aapt resource value: 0x7f0a003c
            public const int fragment_info_messages = 2131361852;

            // aapt resource value: 0x7f0a003d
            public const int fragment_invite_friend = 2131361853;

            // aapt resource value: 0x7f0a003e
            public const int fragment_KYC = 2131361854;

            // aapt resource value: 0x7f0a003f
            public const int fragment_livechat = 2131361855;

            // aapt resource value: 0x7f0a0040
            public const int fragment_main = 2131361856;

            // aapt resource value: 0x7f0a0041
            public const int fragment_menu = 2131361857;

            // aapt resource value: 0x7f0a0042
            public const int fragment_newsdetailed = 2131361858;

            // aapt resource value: 0x7f0a0043
            public const int fragment_order_details = 2131361859;

            // aapt resource value: 0x7f0a0044
            public const int fragment_payment_terminal = 2131361860;

            // aapt resource value: 0x7f0a0045
            public const int fragment_qiwi_wallet = 2131361861;

            // aapt resource value: 0x7f0a0046
            public const int fragment_referral_conditionals = 2131361862;

            // aapt resource value: 0x7f0a0047
            public const int fragment_referral_description = 2131361863;

            // aapt resource value: 0x7f0a0048
            public const int fragment_send_funds = 2131361864;

            // aapt resource value: 0x7f0a0049
            public const int fragment_success_end = 2131361865;

            // aapt resource value: 0x7f0a004a
            public const int fragment_support = 2131361866;

            // aapt resource value: 0x7f0a004b
            public const int fragment_transactions = 2131361867;

            // aapt resource value: 0x7f0a004c
            public const int fragment_web3dsecure = 2131361868;

            // aapt resource value: 0x7f0a004e
            public const int fragment_webhelp = 2131361870;

            // aapt resource value: 0x7f0a004d
            public const int fragment_web_transaction_info = 2131361869;

            // aapt resource value: 0x7f0a004f
            public const int fragment_wrong_transaction = 2131361871;

            // aapt resource value: 0x7f0a0050
            public const int HelpView = 2131361872;

            // aapt resource value: 0x7f0a0051
            public const int hockeyapp_activity_expiry_info = 2131361873;

            // aapt resource value: 0x7f0a0052
            public const int hockeyapp_activity_feedback = 2131361874;

            // aapt resource value: 0x7f0a0053
            public const int hockeyapp_activity_login = 2131361875;

            // aapt resource value: 0x7f0a0054
            public const int hockeyapp_activity_update = 2131361876;

            // aapt resource value: 0x7f0a0055
            public const int hockeyapp_fragment_update = 2131361877;

            // aapt resource value: 0x7f0a0056
            public const int hockeyapp_view_feedback_message = 2131361878;

            // aapt resource value: 0x7f0a0057
            public const int item_attached_image = 2131361879;

            // aapt resource value: 0x7f0a0058
            public const int item_country = 2131361880;

            // aapt resource value: 0x7f0a0059
            public const int item_country_drop = 2131361881;

            // aapt resource value: 0x7f0a005a
            public const int item_currency = 2131361882;

            // aapt resource value: 0x7f0a005b
            public const int item_currency_drop = 2131361883;

            // aapt resource value: 0x7f0a005c
            public const int item_helpreference = 2131361884;

            // aapt resource value: 0x7f0a005d
            public const int item_info_message = 2131361885;

            // aapt resource value: 0x7f0a005e
            public const int item_menu = 2131361886;

            // aapt resource value: 0x7f0a005f
            public const int item_news = 2131361887;

            // aapt resource value: 0x7f0a0060
            public const int item_order = 2131361888;

            // aapt resource value: 0x7f0a0061
            public const int item_transactions = 2131361889;

            // aapt resource value: 0x7f0a0062
            public const int item_transactions_old = 2131361890;

            // aapt resource value: 0x7f0a0063
            public const int loading = 2131361891;

            // aapt resource value: 0x7f0a0064
            public const int loadingimage = 2131361892;

            // aapt resource value: 0x7f0a0065
            public const int loadingprogress = 2131361893;

            // aapt resource value: 0x7f0a0066
            public const int LoginView = 2131361894;

            // aapt resource value: 0x7f0a0067
            public const int messenger_button_send_blue_large = 2131361895;

            // aapt resource value: 0x7f0a0068
            public const int messenger_button_send_blue_round = 2131361896;

            // aapt resource value: 0x7f0a0069
            public const int messenger_button_send_blue_small = 2131361897;

            // aapt resource value: 0x7f0a006a
            public const int messenger_button_send_white_large = 2131361898;

            // aapt resource value: 0x7f0a006b
            public const int messenger_button_send_white_round = 2131361899;

            // aapt resource value: 0x7f0a006c
            public const int messenger_button_send_white_small = 2131361900;

            // aapt resource value: 0x7f0a006d
            public const int notification_action = 2131361901;

            // aapt resource value: 0x7f0a006e
            public const int notification_action_tombstone = 2131361902;

            // aapt resource value: 0x7f0a006f
            public const int notification_media_action = 2131361903;

            // aapt resource value: 0x7f0a0070
            public const int notification_media_cancel_action = 2131361904;

            // aapt resource value: 0x7f0a0071
            public const int notification_template_big_media = 2131361905;

            // aapt resource value: 0x7f0a0072
            public const int notification_template_big_media_custom = 2131361906;

            // aapt resource value: 0x7f0a0073
            public const int notification_template_big_media_narrow = 2131361907;

            // aapt resource value: 0x7f0a0074
            public const int notification_template_big_media_narrow_custom = 2131361908;

            // aapt resource value: 0x7f0a0075
            public const int notification_template_custom_big = 2131361909;

            // aapt resource value: 0x7f0a0076
            public const int notification_template_icon_group = 2131361910;

            // aapt resource value: 0x7f0a0077
            public const int notification_template_lines_media = 2131361911;

            // aapt resource value: 0x7f0a0078
            public const int notification_template_media = 2131361912;

            // aapt resource value: 0x7f0a0079
            public const int notification_template_media_custom = 2131361913;

            // aapt resource value: 0x7f0a007a
            public const int notification_template_part_chronometer = 2131361914;

            // aapt resource value: 0x7f0a007b
            public const int notification_template_part_time = 2131361915;

            // aapt resource value: 0x7f0a007c
            public const int PinView = 2131361916;

            // aapt resource value: 0x7f0a007d
            public const int RestorePasswordView = 2131361917;

            // aapt resource value: 0x7f0a007e
            public const int select_dialog_item_material = 2131361918;

            // aapt resource value: 0x7f0a007f
            public const int select_dialog_multichoice_material = 2131361919;

            // aapt resource value: 0x7f0a0080
            public const int select_dialog_singlechoice_material = 2131361920;

            // aapt resource value: 0x7f0a0081
            public const int send_funds_view_item = 2131361921;

            // aapt resource value: 0x7f0a0082
            public const int SettingsView = 2131361922;

            // aapt resource value: 0x7f0a0083
            public const int SignUpView = 2131361923;

            // aapt resource value: 0x7f0a0084
            public const int SplashScreen = 2131361924;

            // aapt resource value: 0x7f0a0085
            public const int SplashScreenView = 2131361925;

            // aapt resource value: 0x7f0a0086
            public const int support_simple_spinner_dropdown_item = 2131361926;

            // aapt resource value: 0x7f0a0087
            public const int tooltip = 2131361927;

            // aapt resource value: 0x7f0a0088
            public const int WebView = 2131361928;

            // aapt resource value: 0x7f0a0089
            public const int zxingscanneractivitylayout = 2131361929;

            // aapt resource value: 0x7f0a008a
            public const int zxingscannerfragmentlayout = 2131361930;
            // aapt resource value: 0x7f0a008b
            public const int activity_bank_card = 2131361931;

            // aapt resource value: 0x7f0a008c
            public const int activity_sign_up = 2131361932;

            // aapt resource value: 0x7f0a008d
            public const int actv_referral_description = 2131361933;

            // aapt resource value: 0x7f0a008e
            public const int buy_order_screen = 2131361934;

            // aapt resource value: 0x7f0a008f
            public const int exchange_screen = 2131361935;

            // aapt resource value: 0x7f0a0090
            public const int fragment_crypto_reception = 2131361936;

            // aapt resource value: 0x7f0a0091
            public const int fragment_kyc = 2131361937;

            // aapt resource value: 0x7f0a0092
            public const int fragment_success_transfer = 2131361938;

            // aapt resource value: 0x7f0a0093
            public const int fragment_web_help = 2131361939;

            // aapt resource value: 0x7f0a0094
            public const int frm_activity_frame = 2131361940;

            // aapt resource value: 0x7f0a0095
            public const int help_detailed_fragment = 2131361941;

            // aapt resource value: 0x7f0a0096
            public const int help_reference_fragment = 2131361942;

            // aapt resource value: 0x7f0a0097
            public const int info_messages_fragment = 2131361943;

            // aapt resource value: 0x7f0a0098
            public const int LivechatLayout = 2131361944;

            // aapt resource value: 0x7f0a0099
            public const int MainLayout = 2131361945;

            // aapt resource value: 0x7f0a009a
            public const int MenuLayout = 2131361946;

            // aapt resource value: 0x7f0a009b
            public const int NewsDetailedLayout = 2131361947;

            // aapt resource value: 0x7f0a009c
            public const int order_details_screen = 2131361948;

            // aapt resource value: 0x7f0a009d
            public const int qiwi_wallet_screen = 2131361949;

            // aapt resource value: 0x7f0a009e
            public const int splash_screen = 2131361950;

            // aapt resource value: 0x7f0a009f
            public const int transactions_layout = 2131361951;

            // aapt resource value: 0x7f0a00a0
            public const int wrong_transaction_screen = 2131361952;

            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        #endregion

        #region attribute resources
        public class Attribute {
            // aapt resource value: 0x7f010000
            public const int state_filled = 2130771968;

            // aapt resource value: 0x7f010001
            public const int state_wrong = 2130771969;

            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        #endregion

        #region color resources
        public class Color {
            // aapt resource value: 0x7f050000
            public const int accent = 2131034112;

            // aapt resource value: 0x7f050001
            public const int background_top = 2131034113;

            // aapt resource value: 0x7f050002
            public const int btn_color_default = 2131034114;

            // aapt resource value: 0x7f050003
            public const int btn_text_color_selector = 2131034115;

            // aapt resource value: 0x7f050004
            public const int btn_textcolor = 2131034116;

            // aapt resource value: 0x7f050005
            public const int colorAccent = 2131034117;

            // aapt resource value: 0x7f050006
            public const int colorBgFile = 2131034118;

            // aapt resource value: 0x7f050007
            public const int colorSafeText = 2131034119;

            // aapt resource value: 0x7f050008
            public const int etCursor = 2131034120;

            // aapt resource value: 0x7f050009
            public const int FennoVexGreen = 2131034121;

            // aapt resource value: 0x7f05000a
            public const int FennoVexGreenDim = 2131034122;

            // aapt resource value: 0x7f05000b
            public const int fxDarkBlue = 2131034123;

            // aapt resource value: 0x7f05000c
            public const int fxWhite = 2131034124;

            // aapt resource value: 0x7f05000d
            public const int main_blue = 2131034125;

            // aapt resource value: 0x7f05000e
            public const int primaryGreen = 2131034126;

            // aapt resource value: 0x7f05000f
            public const int smallTextColor = 2131034127;

            // aapt resource value: 0x7f050010
            public const int txt_color_error = 2131034128;

            static Color() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
        #endregion

        #region drawable resources
        public class Drawable {
            // aapt resource value: 0x7f070000
            public const int arrow = 2131165184;

            // aapt resource value: 0x7f070001
            public const int arrow_home = 2131165185;

            // aapt resource value: 0x7f070002
            public const int back = 2131165186;

            // aapt resource value: 0x7f070003
            public const int bank_card = 2131165187;

            // aapt resource value: 0x7f070004
            public const int bg_straight_border_gray_rounded_2dp = 2131165188;

            // aapt resource value: 0x7f070005
            public const int bg_straight_border_white_rounded = 2131165189;

            // aapt resource value: 0x7f070006
            public const int bitcoin_btc_1 = 2131165190;

            // aapt resource value: 0x7f070007
            public const int bitcoin_btc_2 = 2131165191;

            // aapt resource value: 0x7f070008
            public const int card_logo = 2131165192;

            // aapt resource value: 0x7f070009
            public const int cash_in = 2131165193;

            // aapt resource value: 0x7f07000a
            public const int cash_out = 2131165194;

            // aapt resource value: 0x7f07000b
            public const int change_account = 2131165195;

            // aapt resource value: 0x7f07000c
            public const int fx_btn_2 = 2131165196;

            // aapt resource value: 0x7f07000d
            public const int fx_btn_4 = 2131165197;

            // aapt resource value: 0x7f07000e
            public const int FxMarket = 2131165198;

            // aapt resource value: 0x7f07000f
            public const int header_back = 2131165199;

            // aapt resource value: 0x7f070010
            public const int ic_arrow_white = 2131165200;

            // aapt resource value: 0x7f070011
            public const int ic_back = 2131165201;

            // aapt resource value: 0x7f070012
            public const int ic_CloseButton = 2131165202;

            // aapt resource value: 0x7f070013
            public const int left_arrow = 2131165203;

            // aapt resource value: 0x7f070014
            public const int left_drawer_icon = 2131165204;

            // aapt resource value: 0x7f070015
            public const int litecoin_ltc_1 = 2131165205;

            // aapt resource value: 0x7f070016
            public const int litecoin_ltc_2 = 2131165206;

            // aapt resource value: 0x7f070017
            public const int logout = 2131165207;

            // aapt resource value: 0x7f070018
            public const int mainActiveBTCRoundColor = 2131165208;

            // aapt resource value: 0x7f070019
            public const int mainActiveFXRUBRoundColor = 2131165209;

            // aapt resource value: 0x7f07001a
            public const int mainActiveLTCRoundColor = 2131165210;

            // aapt resource value: 0x7f07001b
            public const int mainNonActiveBTCRoundColor = 2131165211;

            // aapt resource value: 0x7f07001c
            public const int mainNonActiveFXRUBRoundColor = 2131165212;

            // aapt resource value: 0x7f07001d
            public const int mainNonActiveLTCRoundColor = 2131165213;

            // aapt resource value: 0x7f07001e
            public const int payments = 2131165214;

            // aapt resource value: 0x7f07001f
            public const int person_logo = 2131165215;

            // aapt resource value: 0x7f070020
            public const int qr = 2131165216;

            // aapt resource value: 0x7f070021
            public const int statement = 2131165217;

            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
        #endregion

        #region mipmap resources
        public class Mipmap {
            // aapt resource value: 0x7f0b0000
            public const int accepted = 2131427328;

            // aapt resource value: 0x7f0b0001
            public const int accepted_locally = 2131427329;

            // aapt resource value: 0x7f0b0002
            public const int btc_green_sum = 2131427330;

            // aapt resource value: 0x7f0b0003
            public const int btc_white_sum = 2131427331;

            // aapt resource value: 0x7f0b0004
            public const int collapce_button_arrow_down_iOS_exhibition = 2131427332;

            // aapt resource value: 0x7f0b0005
            public const int collapce_button_arrow_up_iOS_exhibition = 2131427333;

            // aapt resource value: 0x7f0b0006
            public const int not_processed = 2131427334;

            // aapt resource value: 0x7f0b0007
            public const int notaccepted_from_nework = 2131427335;

            // aapt resource value: 0x7f0b0008
            public const int received = 2131427336;

            // aapt resource value: 0x7f0b0009
            public const int storage_icon = 2131427337;

            static Mipmap() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        #endregion

        #region style resources
        public class Style {
            // aapt resource value: 0x7f0d0000
            public const int Dialog = 2131558400;

            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
