/*
 * Redeems a catalog prize as a service payment, using a reference number and an amount typed into
 * two entries. Exchange validates both entries, then checks that the customer has enough points.
 * It then exchanges the prize, sends a transfer carrying the amount and reference, and records
 * delivery, stopping at the first failed call. A failed transfer cancels the exchange movement
 * through the back office. IsBusy guards the whole sequence and is cleared on each exit.
 */
using System;
using System.Collections.Generic;
using APIClient.Transfers.Request;
using ElsaZa.Common;
using ElsaZa.Models.Entry;
using ElsaZa.Models.Profile;
using ElsaZa.Models.PrizeCatalog;
using ElsaZa.Views.PrizeCatalog;
using ElsaZa.Views.Templates.Modal;
using WSClient.BackOffice.Request;
using WSClient.BackOffice.Response;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using WSClient.Terminal.Request;
using WSClient.Terminal.Response;
using Xamarin.Forms;
using bravovan.CustomerArea.Request;
using bravovan.CustomerArea.Response;
using bravovan.BackOffice;

namespace ElsaZa.ViewModels.PrizeCatalog
{
	public class ServicesPayViewModel : BaseViewModel
	{
		PrizeExchangedPrize prize;
		/// <summary>
		/// Set through SetProperty so bindings are notified; Exchange reads its Points, Id, Code
		/// and CatalogId, so it must be assigned before the command runs.
		/// </summary>
		public PrizeExchangedPrize Prize
		{
			get => prize;
			set => SetProperty(ref prize, value);
		}

		/// <summary>
		/// Their Value strings feed the transfer, ServiceNumber as BankReference and Amount as
		/// Amount.
		/// </summary>
		public NumberEntry ServiceNumber { get; set; }
		public DoubleEntry Amount { get; set; }

		public Command ExchangeCommand { get; }

		public ServicesPayViewModel()
		{
			ServiceNumber = new NumberEntry
			{
				Label = "Número de servicio o referencia de pago"
			};

			Amount = new DoubleEntry
			{
				Label = "Monto a pagar"
			};

			ExchangeCommand = new Command(Exchange);
		}


		async void Exchange()
		{
			// The single & evaluates both Validate calls, so each entry runs its own validation
			// even when the first one fails.
			var areAllFieldsOk = ServiceNumber.Validate() & Amount.Validate();
			if (!areAllFieldsOk)
				return;

			// Checked only after validation passes; a run already in flight makes a second
			// invocation return here.
			if (IsBusy)
			{
				return;
			}

			IsBusy = true;

			var getCustomerRQ = new GetCustomerRQ();
			getCustomerRQ.Session = await TokenResource.Instance.CustomerArea();

			var getCustomerRP = await getCustomerRQ.Send();

			if (getCustomerRP.AnswerCode != 0)
			{
				ShowToastModal("Canje de premios",
					"No se puso completar el canje, intente mas tarde.",
					ToastModal.Type.ERROR);

				IsBusy = false;
				return;
			}

			// Strict comparison: 200 points against a 250-point prize stops here, while equal
			// values pass.
			if (getCustomerRP.Customer.Balance_points < Prize.Points)
			{
				ShowToastModal("Canje de premios",
					"No cuenta con los puntos suficientes.",
					ToastModal.Type.ERROR);

				IsBusy = false;
				return;
			}


			// This must succeed before the transfer, because the cancel needs its Movement.Id and
			// delivery needs its Movement.Campaign and ExchangeCode.Code.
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

			// The transfer always sends the profile's mobile number, along with the typed amount
			// and reference.
			var responseTransfer = await new MakeTransferRQ
			{
				SkuCode = Prize.Code,
				Amount = Amount.Value,
				TypeCredit = string.Empty,
				BankReference = ServiceNumber.Value,
				DateTransfer = Utilities.DateFormat(DateTime.Now),
				NameClient = CustomerProfile.Instance.Name,
				LastnameClient = CustomerProfile.Instance.Surname,
				EmailClient = CustomerProfile.Instance.Email,
				AccountNumber = CustomerProfile.Instance.Card,
				NumberPhone = CustomerProfile.Instance.MobileNumber,
				SendMail = false
			}.Send();

			// Returns the points through the back office by movement id; if the cancel fails the
			// member is told, then the failure page opens.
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

			var deliverPrizesRQ = new DeliverPrizesRQ();
			deliverPrizesRQ.SessionID = await TokenResource.Instance.Terminal();

			deliverPrizesRQ.CampaignID = responseExchange.Movement.Campaign;
			deliverPrizesRQ.CustomerID = CustomerProfile.Instance.Id;
			deliverPrizesRQ.Card = CustomerProfile.Instance.Card;
			deliverPrizesRQ.PrizeID = Prize.Id;
			deliverPrizesRQ.ExchangeCode = responseExchange.ExchangeCode.Code;

			// A delivery failure only clears IsBusy and opens the failure page.
			var responseDeliverPrizes = await deliverPrizesRQ.Send();
			if (!responseDeliverPrizes.Success)
			{
				IsBusy = false;
				await NavigationHolder.Shared.BenefitsNavigation.PushAsync(new FailedExchangeModalPage());
				return;
			}

			// Points are re-read after delivery; a failed read leaves the profile unchanged but
			// still shows success.
			var getCustomerRQConsultaPoints = new GetCustomerRQ();
			getCustomerRQConsultaPoints.Session = await TokenResource.Instance.CustomerArea();
			var getCustomerRPctes = await getCustomerRQConsultaPoints.Send();
			if (getCustomerRPctes.Success)
				CustomerProfile.Instance.SetInfoFromCustomer(getCustomerRPctes.Customer);

			CustomerProfile.Instance.GetBenefitsPrizes();
			var modal = new SuccessExchangePage(
				success: true
			);

			// IsBusy is cleared only after the success modal has been pushed.
			await Application.Current.MainPage.Navigation.PushModalAsync(modal);

			IsBusy = false;
		}
	}
}
