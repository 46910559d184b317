/*
 * Redeems a catalog prize as a phone recharge, where the member picks their own number or types
 * another. One command runs the Exchange method. It reads the customer's points, exchanges the
 * prize, makes the transfer and records delivery, stopping at the first failed call. A failed
 * transfer also cancels the exchange movement. IsBusy is held across these awaits and cleared on
 * every exit path. The two selection commands keep the number flags opposite, and the own number
 * is selected at construction.
 */
using System;
using System.Collections.Generic;
using ElsaZa.Common;
using ElsaZa.Models.Entry;
using ElsaZa.Models.Profile;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Views.PrizeCatalog;
using ElsaZa.Views.Templates.Modal;
using APIClient.Transfers.Request;
using APIClient.Transfers.Response;
using Xamarin.Essentials;
using Xamarin.Forms;
using WSClient.BackOffice.Request;
using WSClient.BackOffice.Response;
using WSClient.Terminal.Request;
using WSClient.Terminal.Response;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using bravovan.CustomerArea.Request;
using bravovan.CustomerArea.Response;
using WSClient;
using bravovan.BackOffice;

namespace ElsaZa.ViewModels.PrizeCatalog
{
	public class RechargeViewModel : BaseViewModel
	{
		/// <summary>
		/// Backing fields of the two selection flags; each selection command sets one true and the
		/// other false.
		/// </summary>
		private bool mySelectedNumber;
		private bool otherSelectedNumber;

		/// <summary>
		/// Prize being redeemed; it must be assigned before ExchangeCommand runs, because Exchange
		/// reads its Points, Id, Code and CatalogId.
		/// </summary>
		public PrizeExchangedPrize Prize { get; set; }

		public bool MySelectedNumber
		{
			get => mySelectedNumber;
			set => SetProperty(ref mySelectedNumber, value);
		}

		public bool OtherSelectedNumber
		{
			get => otherSelectedNumber;
			set => SetProperty(ref otherSelectedNumber, value);
		}

		/// <summary>
		/// Its Validate result gates Exchange only while OtherSelectedNumber is on, and in that
		/// case its Value becomes the transfer's phone number.
		/// </summary>
		public PhoneEntry OtherNumber { get; set; }

		public Command MySelectedNumberCommand { get; }
		public Command OtherSelectedNumberCommand { get; }
		public Command ExchangeCommand { get; }

		public RechargeViewModel()
		{
			// With no user choice the own number stays selected, so the transfer uses the
			// profile's mobile number.
			MySelectedNumber = true;
			OtherNumber = new PhoneEntry
			{
				Label = "Teléfono Celular"
			};

			MySelectedNumberCommand = new Command(() =>
			{
				MySelectedNumber = true;
				OtherSelectedNumber = false;
			});

			OtherSelectedNumberCommand = new Command(() =>
			{
				MySelectedNumber = false;
				OtherSelectedNumber = true;
			});

			ExchangeCommand = new Command(Exchange);
		}

		async void Exchange()
		{
			if (OtherSelectedNumber)
			{
				if (!OtherNumber.Validate())
					return;
			}

			// This check comes after number validation, so an invalid number returns without
			// touching IsBusy; a run already in flight makes a second invocation return here.
			if (IsBusy)
			{
				return;
			}

			IsBusy = true;

			var getCustomerRQ = new GetCustomerRQ();
			getCustomerRQ.Session = await TokenResource.Instance.CustomerArea();

			var getCustomerRP = await getCustomerRQ.Send();

			// Any nonzero AnswerCode stops the flow before anything is spent, and the points check
			// below reads this response's Customer.
			if (getCustomerRP.AnswerCode != 0)
			{
				ShowToastModal("Canje de premios",
					"No se puso completar el canje, intente mas tarde.",
					ToastModal.Type.ERROR);

				IsBusy = false;
				return;
			}

			// Strict comparison: 500 points against a 600-point prize stops here, while 600
			// against 600 proceeds.
			if (getCustomerRP.Customer.Balance_points < Prize.Points)
			{
				ShowToastModal("Canje de premios",
					"No cuenta con los puntos suficientes.",
					ToastModal.Type.ERROR);

				IsBusy = false;
				return;
			}

			// One unit is exchanged. This must succeed first, because its response supplies the
			// movement id for the cancel and the campaign and exchange code for delivery.
			var exchangePrizesRQ = new ExchangePrizesRQ();
			exchangePrizesRQ.Session = await TokenResource.Instance.CustomerArea();

			exchangePrizesRQ.ExchangeablePrizes = new List<ExchangeablePrize>
					{
					new ExchangeablePrize
					{
						PrizeId = Prize.Id,
						prizeCode = Prize.Code,
						Quantity = 1,
						PointUse  = Prize.Points,
						CatalogId = Prize.CatalogId,
					}
				};

			var responseExchange = await exchangePrizesRQ.Send();

			if (!responseExchange.Success)
			{
				IsBusy = false;
				await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new FailedExchangeModalPage());
				return;
			}

			// Amount is sent as "0" with empty credit type and bank reference, and NumberPhone
			// follows the selection toggle.
			var responseTransfer = await new MakeTransferRQ
			{
				SkuCode = Prize.Code,
				Amount = "0",
				TypeCredit = string.Empty,
				BankReference = string.Empty,
				DateTransfer = Utilities.DateFormat(DateTime.Now),
				NameClient = CustomerProfile.Instance.Name,
				LastnameClient = CustomerProfile.Instance.Surname,
				EmailClient = CustomerProfile.Instance.Email,
				AccountNumber = CustomerProfile.Instance.Card,
				NumberPhone = OtherSelectedNumber ? OtherNumber.Value : CustomerProfile.Instance.MobileNumber,
				SendMail = false
			}.Send();

			// Cancelling by the movement id from the exchange returns the points when the transfer
			// was not made; if the cancel fails the member is told, then the failure page opens.
			if (!responseTransfer.Success)
			{
				var cancelTransactionByIdRQ = new CancelTransactionByIdRQ();
				cancelTransactionByIdRQ.SessionID = await TokenResource.Instance.BackOffice();
				cancelTransactionByIdRQ.MovementID = responseExchange.Movement.Id;

				var responseCancel = await cancelTransactionByIdRQ.Send();
				if (!responseCancel.Success)
				{
					ShowToastModal("Canje de premios",
						"No se pudieron reintegrar sus puntos, comuníquese con atención a clientes.",
						ToastModal.Type.ERROR);
				}

				IsBusy = false;
				await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new FailedExchangeModalPage());
				return;
			}

			// Delivery is recorded through a terminal session; if it fails, only the failure page
			// opens.
			var deliverPrizesRQ = new DeliverPrizesRQ();
			deliverPrizesRQ.SessionID = await TokenResource.Instance.Terminal();

			deliverPrizesRQ.CampaignID = responseExchange.Movement.Campaign;
			deliverPrizesRQ.CustomerID = CustomerProfile.Instance.Id;
			deliverPrizesRQ.Card = CustomerProfile.Instance.Card;
			deliverPrizesRQ.PrizeID = Prize.Id;
			deliverPrizesRQ.ExchangeCode = responseExchange.ExchangeCode.Code;

			var responseDeliverPrizes = await deliverPrizesRQ.Send();
			if (!responseDeliverPrizes.Success)
			{
				IsBusy = false;
				await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new FailedExchangeModalPage());
				return;
			}

			// Points are re-read after delivery. If this read fails, the profile keeps its old
			// values, but the success page still opens.
			var getCustomerRQConsultaPoints = new GetCustomerRQ();
			getCustomerRQConsultaPoints.Session = await TokenResource.Instance.CustomerArea();
			var getCustomerRPctes = await getCustomerRQConsultaPoints.Send();
			if (getCustomerRPctes.Success)
				CustomerProfile.Instance.SetInfoFromCustomer(getCustomerRPctes.Customer);

			CustomerProfile.Instance.GetBenefitsPrizes();
			var modal = new SuccessExchangePage(
				success: true
			);

			// IsBusy stays set until the success modal is pushed, whereas the failure paths clear
			// it before navigating.
			await Application.Current.MainPage.Navigation.PushModalAsync(modal);

			IsBusy = false;

		}

		/// <summary>
		/// True when the own number is selected, or when the other number is selected and its entry
		/// validates; false when neither flag is set.
		/// </summary>
		private bool Validate()
		{
			if (MySelectedNumber)
			{
				return true;
			}

			if (OtherSelectedNumber && OtherNumber.Validate())
			{
				return true;
			}

			return false;
		}
	}
}
