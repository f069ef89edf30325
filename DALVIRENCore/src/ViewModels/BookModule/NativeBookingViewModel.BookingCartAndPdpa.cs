/*
 * Sends booking-cart add and delete requests and the personal-data-protection request, then maps
 * the replies back into view-model state. NativeBookingCart builds its request from the selected
 * search criteria. For a delete it collects line-item ids from the last cart reply kept in
 * ApartmentInfoModel.BookingCartResponse. For an add it merges the current room and rate-plan pair
 * with ApartmentInfoModel.ViewSelectedRooms and turns each pair into one cart item per selected
 * room. On success the parsed cart replaces the stored one, and for non-delete actions the dates,
 * guest counts and codes are copied back from it. HandlePdpaInfo fetches the protection terms and
 * stores two text fields in preferences.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Helpers;
namespace DALVIREN.Core.ViewModels.BookModule
{
	public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
	{/// <summary>
	 /// Native booking add user cart
	 /// </summary>
	 /// <param name="Action"></param>
	 /// <returns>Task object of Bool</returns>
		public async Task<bool> NativeBookingCart(NativeBookingCartAction Action, Apartments SelectedRoom = null, RatePlan SelectedRatePlan = null, bool DeleteAll = false)
		{
			// Any exception is logged and control falls through to return false; the finally block
			// clears IsBusy on every path, including the early no-network return.
			try
			{
				// if the network isn't available, no point in executing the call
				if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
					return false;
				// Guarantees a cart reply object exists, so the delete branch can read CartId and
				// CartItems without checking the reply itself for null.
				if (ApartmentInfoModel.BookingCartResponse == null)
				{
					ApartmentInfoModel.BookingCartResponse = new NativeBookingBookingCartResponse();
				}

				IsBusy = true;

				NativeBookingBookingCartRequest request = new NativeBookingBookingCartRequest();

				// setting the basic request 
				request.MemberId = User?.profile?.memberId ?? string.Empty;
				// Missing user settings fall back to "ZH" and "CNY".
				request.Language = UserLanguage ?? "ZH";
				request.CurrencyCode = UserCurrency ?? "CNY";
				request.Token = User?.token;
				// The enum name is sent in lower case, for example Add becomes "add".
				request.Action = Action.ToString().ToLower();
				request.PropertyCode = SelectedPropertyCode;
				// Dates are sent as four-digit year, two-digit month and two-digit day, separated
				// by dashes.
				request.CheckinDate = CheckInDate.ToString("yyyy-MM-dd");
				request.CheckoutDate = CheckOutDate.ToString("yyyy-MM-dd");
				// Clamps guest counts: zero or negative adults become 1, and negative children
				// become 0.
				request.NoOfAdults = (SelectedNoOfAdults > 1) ? SelectedNoOfAdults : 1;
				request.NoOfChildren = (SelectedNoOfChildren > 0) ? SelectedNoOfChildren : 0;
				request.VoucherCode = SelectedVoucherCode ?? string.Empty;
				request.CartItems = new List<CartItemsRequest>();

				// Delete request
				if (Action == NativeBookingCartAction.Delete)
				{
					//setting cart id
					request.CartId = ApartmentInfoModel.BookingCartResponse.CartId;

					// If delete all the booking request, all individual shopping cart id should be added.
					if (DeleteAll)
					{
						// adding ShoppingCartLineItemId which is a mandatory parameter for delete request
						request.ShoppingCartLineItemId = new List<string>();
						// With both a room and a rate plan given, only lines whose room type and
						// rate-plan code match are deleted; otherwise every line in the stored
						// cart is listed.
						if (SelectedRoom != null && SelectedRatePlan != null)
						{
							// Getting all ShoppingCartLineItemId for the rateplancode
							var result = ApartmentInfoModel.BookingCartResponse?.CartItems?.Where(x => x.RoomTypeCode == SelectedRoom.ApartmentType && x.RatePlanCode == SelectedRatePlan.RatePlanCode)?.Select(p => p.ShoppingCartLineItemId)?.ToList();
							// The result is null when the stored cart has no CartItems, and the id
							// list then stays empty.
							if (result != null)
								request.ShoppingCartLineItemId.AddRange(result);
						}
						else
						{
							// adding all ShoppingCartLineItemId
							var result = ApartmentInfoModel.BookingCartResponse?.CartItems?.Select(p => p.ShoppingCartLineItemId)?.ToList();
							if (result != null)
								request.ShoppingCartLineItemId.AddRange(result);
						}

					}

					// For individual rateplan deletion
					else
					{
						// A single-item deletion sends a one-element list holding the selected
						// rate plan's line-item id.
						request.ShoppingCartLineItemId = new List<string>() { SelectedRatePlan?.ShoppingCartLineItemId };
					}
				}

				// Add request
				if (Action == NativeBookingCartAction.Add)
				{
					// Starts from the previously viewed selections so the add request carries the
					// whole selection, not just the current pair.
					var list = new List<KeyValuePair<Apartments, RatePlan>>();
					if (ApartmentInfoModel.ViewSelectedRooms != null && ApartmentInfoModel.ViewSelectedRooms.Count > 0)
					{
						list.AddRange(ApartmentInfoModel.ViewSelectedRooms);
						// If any entry shares the room's apartment name, the exact room and
						// rate-plan pair is removed; KeyValuePair equality needs both key and
						// value to match. It is then re-added below, so it appears once, at the
						// end.
						if (list?.Where(x => x.Key.ApartmentName.Equals(SelectedRoom.ApartmentName))?.Count() != 0)
						{
							list.Remove(new KeyValuePair<Apartments, RatePlan>(SelectedRoom, SelectedRatePlan));
						}
					}
					list.Add(new KeyValuePair<Apartments, RatePlan>(SelectedRoom, SelectedRatePlan));

					// adding searchcriteria rooms and numberofapartment
					request.SearchCriteriaNumberOfApartment = SelectedNoOfRooms;
					// The total is the sum of every pair's room count; for example counts of 2 and
					// 1 give 3.
					request.NumberOfApartment = list.Sum(item => Convert.ToInt32(item.Value.SelectedRoomsCount));
					request.PromotionCode = SelectedPromotionCode;
					request.CorporateCode = SelectedCorporateCode;
					// Mapping Rate plans
					foreach (var item in list)
					{

						// A count of 3 adds three identical cart items; a count of 0 or 1 still
						// adds exactly one.
						int selectedNoOfCount = Convert.ToInt32(item.Value.SelectedRoomsCount);
						if (selectedNoOfCount > 1)
						{
							for (int count = 0; count < selectedNoOfCount; count++)
							{
								//adding cartitem request model
								request.CartItems.Add(new CartItemsRequest()
								{
									RatePlanChannel = item.Value?.RatePlanChannel,
									RatePlanCode = item.Value?.RatePlanCode,
									RoomTypeCode = item.Key?.ApartmentType,
									ApartmentName = item.Key?.ApartmentName,
									RatePlanName = item.Value?.RatePlanName,
								});
							}
						}
						else
						{
							//adding cartitem request model
							request.CartItems.Add(new CartItemsRequest()
							{
								RatePlanChannel = item.Value?.RatePlanChannel,
								RatePlanCode = item.Value?.RatePlanCode,
								RoomTypeCode = item.Key?.ApartmentType,
								ApartmentName = item.Key?.ApartmentName,
								RatePlanName = item.Value?.RatePlanName,
							});
						}
					}
				}
				{
				// Making the service call
				DalvirenResult result = await Service.NativeBookingCart(request);


				// A null or failed result skips the mapping and ends in return false.
				if (result != null && result.IsSuccess)
				{
					//Deserializing NativeBookingCart text results
					ApartmentInfoModel.BookingCartResponse = JsonConvert.DeserializeObject<NativeBookingBookingCartResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
					//Mapping API response
					if (Action != NativeBookingCartAction.Delete)
					{
						// An empty date in the reply falls back to the current time, not to the
						// previous selection.
						CheckInDate = string.IsNullOrEmpty(ApartmentInfoModel.BookingCartResponse.CheckinDate) ? DateTime.Now : GetDateTimeFromString(ApartmentInfoModel.BookingCartResponse.CheckinDate);
						CheckOutDate = string.IsNullOrEmpty(ApartmentInfoModel.BookingCartResponse.CheckoutDate) ? DateTime.Now : GetDateTimeFromString(ApartmentInfoModel.BookingCartResponse.CheckoutDate);
						SelectedPropertyCode = ApartmentInfoModel.BookingCartResponse.PropertyCode;
						SelectedNoOfRooms = ApartmentInfoModel.BookingCartResponse.SearchCriteriaNumberOfApartment;
						SelectedNoOfAdults = Convert.ToInt32(ApartmentInfoModel.BookingCartResponse.NoOfAdults);
						SelectedNoOfChildren = Convert.ToInt32(ApartmentInfoModel.BookingCartResponse.NoOfChildren);
						SelectedPromotionCode = ApartmentInfoModel.BookingCartResponse.PromotionCode;
						SelectedCorporateCode = ApartmentInfoModel.BookingCartResponse.CorporateCode;
						SelectedVoucherCode = ApartmentInfoModel.BookingCartResponse.VoucherCode;
						if (!string.IsNullOrEmpty(ApartmentInfoModel.BookingCartResponse.VoucherCode))
						{
							SelectedVoucherCode = result.IsSuccess ? ApartmentInfoModel.BookingCartResponse.VoucherCode : SelectedVoucherCode;
						}
					}
					// Success is the only path that returns true.
					return result.IsSuccess;
				}
				}
			}
			catch (Exception ex)
			{
				// saving logs for any exceptions
				CrashAnalytics(ex, new Dictionary<string, string> { { "Method Name", "NativeBookingCart" } });
				CommonUtility.ReportLog(ex, nameof(NativeBookingCart));
			}
			finally
			{
				IsBusy = false;
			}
			return false;
		}

		/// <summary>
		/// Handles PDPA 
		/// </summary>
		/// <returns></returns>
		public async Task<NativeBookingPersonalDataProtectionResponse> HandlePdpaInfo()
		{
			// On exception the error is logged and null is returned; IsBusy is cleared in every
			// case.
			try
			{
				// if the network isn't available, no point in executing the call
				if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
					return null;

				// setting is busy to true
				IsBusy = true;

				//Creating input values
				NativeBookingPersonalDataProtectionRequest request = new NativeBookingPersonalDataProtectionRequest();

				// setting the basic request 
				request.MemberId = User?.profile?.memberId ?? string.Empty;
				request.Language = UserLanguage ?? "ZH";
				request.Token = User?.token;
				// True only when the first property of the last search result has country code
				// "CN"; any null along the chain gives false.
				request.IsChinaProperty = ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?.FirstOrDefault()?.CountryCode == "CN";

				// Making the service call
				DalvirenResult result = await Service.PersonalDataProtection(request);

				//Getting results
				if (result != null && result.IsSuccess)
				{
					var response = JsonConvert.DeserializeObject<NativeBookingPersonalDataProtectionResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
					// Both terms texts are kept in preferences under fixed keys so they can be
					// read later without another call.
					PreferenceDataHelper.Instance.SetStringFor("pdpamembercontent", response?.Content?.MembersOthersTc);
					PreferenceDataHelper.Instance.SetStringFor("pdpajoinbookcontent", response?.Content?.JoinAndBookTc);
					return response;
				}

				// When the call fails, the error message is parsed into the same reply type so the
				// caller can still read its fields.
				return JsonConvert.DeserializeObject<NativeBookingPersonalDataProtectionResponse>(result.ErrorMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
			}
			catch (Exception ex)
			{
				// saving logs for any exceptions
				CrashAnalytics(ex, new Dictionary<string, string> { { "Method Name", "PersonalDataProtection" } });
				CommonUtility.ReportLog(ex, "PersonalDataProtection");
			}
			finally
			{
				IsBusy = false;
			}
			return null;
		}
	}
}
