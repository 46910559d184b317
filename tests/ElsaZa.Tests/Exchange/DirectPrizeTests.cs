/*
 * Walks the direct prizes from the Benefits home: the list of each voucher's prizes, a prize's
 * detail, and the modal whose form depends on the prize's kind. A digital certificate's form asks
 * for an e-mail, and a physical prize's form asks for an address. Each test starts the app from a
 * fresh install with a saved log-in. After a send, the test checks the modal's message page and
 * reads the exchange the server recorded from SoapData.Movements.
 */
using ElsaZa.Common;
using ElsaZa.Models.DirectPrize;
using ElsaZa.StandIn;
using ElsaZa.Tests.Benefits;
using ElsaZa.ViewModels;
using ElsaZa.ViewModels.DirectPrizes;
using ElsaZa.Views.DirectPrizes;
using Xamarin.Forms;
using Tab = ElsaZa.Tests.Benefits.Tab;

namespace ElsaZa.Tests.Exchange
{
    /// <summary>
    /// The direct prizes of a líder (maria.lopez): the Benefits home's button, the list, a prize's
    /// detail and the modal whose form its kind needs (a certificate's e-mail, a physical prize's
    /// address), against the stand-in's voucher list.
    /// </summary>
    public class DirectPrizeTests : IClassFixture<StandInFixture>
    {
        private readonly global::ElsaZa.App app;

        public DirectPrizeTests(StandInFixture server)
        {
            app = Tab.Start(server.BaseUrl, "maria.lopez", "Lideres2026");
        }

        /// <summary>
        /// The home's direct-prizes button, then a tap on the prize in the list: its detail.
        /// </summary>
        private static DirectPrizeDetailViewModel OpenDetail(string name)
        {
            // Init is awaited before the tap so the list is filled when it opens.
            AppHost.OnMainAsync(() => BenefitsViewModel.Shared.Init()).Wait();
            AppHost.OnMain(() => BenefitsViewModel.Shared.DirectPrizesCommand.Execute(null));
            var list = Tab.Top<DirectPrizeListPage>().ViewModel;
            AppHost.OnMain(() => list.DetailCommand.Execute(list.DirectPrizesList.Single(it => it.Name == name)));
            return Tab.Top<DirectPrizesDetailPage>().ViewModel;
        }

        /// <summary>
        /// ShownPage gives the top modal page, so this fails once the modal is closed or a page of
        /// another type is on top.
        /// </summary>
        private DirectPrizeModalPage Modal() => Assert.IsType<DirectPrizeModalPage>(AppHost.ShownPage(app));

        /// <summary>
        /// The exchange the stand-in recorded last for the voucher.
        /// </summary>
        private static Dictionary<string, string> LastMovement(string voucherCode)
        {
            // Keys are parsed to numbers so that a key such as 10 sorts after 9. Entries without a
            // voucher code read as null and never match, and Last throws when the voucher has no
            // movement.
            return SoapData.Movements.Where(it => it.Value.GetValueOrDefault("voucherCode") == voucherCode).OrderBy(it => long.Parse(it.Key)).Last().Value;
        }

        [Fact]
        public void List_HoldsEachVouchersPrizes_OfTheirKind()
        {
            AppHost.OnMainAsync(() => BenefitsViewModel.Shared.Init()).Wait();
            Assert.Equal(2, DirectPrizeHolder.Shared.Quantity);

            AppHost.OnMain(() => BenefitsViewModel.Shared.DirectPrizesCommand.Execute(null));

            var list = Tab.Top<DirectPrizeListPage>().ViewModel.DirectPrizesList;
            Assert.Equal(new[] { ("Certificado digital de $250", DirectPrize.Type.DIGITAL, "LIDER-CERT-2026", "$250"), ("Hielera de 30 litros", DirectPrize.Type.PHYSICAL, "LIDER-HIELERA-2026", "") },
                list.Select(it => (it.Name, it.PrizeType, it.VoucherCode, it.LabelDesc)));
        }

        [Fact]
        public void Certificate_IsSentToTheEmailTyped()
        {
            var detail = OpenDetail("Certificado digital de $250");
            AppHost.OnMain(() => detail.RedeemCommand.Execute(null));
            var form = Assert.IsType<CertificatePrizeViewModel>(Modal().ViewModel);
            // The modal's form slot holds the certificate's e-mail template.
            Assert.IsType<CertificateEmailTemplate>(Modal().FindByName<ContentView>("form").Content);

            // An address without its domain is refused: the field shows its required mark and the
            // form stays on the modal.
            AppHost.OnMain(() => form.Email.Value = "maria.lopez@");
            AppHost.OnMain(() => form.SendCommand.Execute(null));
            Assert.True(form.Email.ShowRequired);
            Assert.Same(form, Modal().ViewModel);

            AppHost.OnMain(() => form.Email.Value = "certificados@correo.example");
            AppHost.OnMain(() => form.SendCommand.Execute(null));

            // After a good send, the page on top holds the message view model. A single entry on
            // the modal stack shows the message did not stack over the form.
            var done = Modal();
            Assert.True(Assert.IsType<MessageViewModal>(done.ViewModel).Success);
            Assert.Equal("Tu certificado llegará al correo electrónico que indicaste.", done.FindByName<Label>("messageText").Text);
            Assert.Single(Application.Current.MainPage.Navigation.ModalStack);
            var movement = LastMovement("LIDER-CERT-2026");
            // The e-mail reaches the server in the movement's visitHour field.
            Assert.Equal(("CER-0250", "certificados@correo.example"), (movement["prizeCode"], movement["visitHour"]));

            Tab.Tap(done, "ACEPTAR");
            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
            Tab.Top<DirectPrizeListPage>();
        }

        [Fact]
        public void PhysicalPrize_IsSentToTheAddressTyped_WithThePickedStateAndMunicipality()
        {
            var detail = OpenDetail("Hielera de 30 litros");
            AppHost.OnMain(() => detail.RedeemCommand.Execute(null));
            var form = Assert.IsType<AddressInfoPrizeViewModel>(Modal().ViewModel);

            // State is set and settled in its own step before Delegation's options are searched,
            // so the municipality is picked from what the form offers once the state is chosen.
            AppHost.OnMain(() => form.State.Value = form.State.Options.Single(it => it.GetDescription() == "Ciudad de México"));
            AppHost.OnMain(() =>
            {
                form.Delegation.Value = form.Delegation.Options.Single(it => it.GetDescription() == "Benito Juárez");
                form.Address.Value = "Av. Insurgentes Sur 1602";
                form.Colony.Value = "Crédito Constructor";
                form.References.Value = "Portón negro, junto a la farmacia";
                form.ZipCode.Value = "03940";
                form.MobileNumber.Value = "5512345678";
                form.Email.Value = "maria.lopez@correo.example";
            });
            AppHost.OnMain(() => form.SendCommand.Execute(null));

            var done = Modal();
            Assert.True(Assert.IsType<MessageViewModal>(done.ViewModel).Success);
            Assert.Single(Application.Current.MainPage.Navigation.ModalStack);
            var movement = LastMovement("LIDER-HIELERA-2026");
            // The server gets the street and colony joined by a space in address1, then the
            // municipality in address2 and the state in address3.
            Assert.Equal(("Av. Insurgentes Sur 1602 Crédito Constructor", "Benito Juárez", "Ciudad de México", "03940"),
                (movement["address1"], movement["address2"], movement["address3"], movement["zip"]));
            // The references are sent both as contactName and as note.
            Assert.Equal(("Portón negro, junto a la farmacia", "Portón negro, junto a la farmacia"), (movement["contactName"], movement["note"]));
        }

        [Fact]
        public void WinnerModal_ListsThePrizesWon_AndItsButtonsCloseIt()
        {
            AppHost.OnMainAsync(() => BenefitsViewModel.Shared.Init()).Wait();
            // Each pass pushes a new winner modal, so DoneCommand and CloseCommand are each
            // checked from the same starting state.
            foreach (var close in new Func<DirectPrizeWinnerViewModel, System.Windows.Input.ICommand>[] { it => it.DoneCommand, it => it.CloseCommand })
            {
                DirectPrizeWinnerModalPage winner = null;
                // The page is created inside the lambda, so it is built on the main thread.
                AppHost.OnMainAsync(() => Application.Current.MainPage.Navigation.PushModalAsync(winner = new DirectPrizeWinnerModalPage())).Wait();
                Assert.Equal(new long[] { 5105, 5110 }, winner.ViewModel.DirectPrizeList.Select(it => it.Prize.Id));

                AppHost.OnMain(() => close(winner.ViewModel).Execute(null));

                // Either command leaves no modal open.
                Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
            }
        }
    }
}
