/*
 * Runs the sale and rent listings end to end as a signed-in agent against the API server loaded
 * with a seed file. The signed-in state is stored before each launch. Because the lists fill only
 * after the server answers, tests wait for a page by a seeded title or by its view model's
 * IsLoading flag rather than by its mere presence. From a row tap they follow into details, the
 * image carousel and the property's web page, and back to the root.
 */
using System;
using System.Collections;
using System.Linq;
using BeldaZo.Views;
using BeldaZo.Views.Navigation;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace BeldaZo.Tests
{
    public class ListingTests
    {
        [Fact]
        public void SaleAndRentTabsListTheSeedPropertiesWithTheirStatus()
        {
            using (var app = new AppHarness())
            {
                // Settings are written before Launch so the app starts already signed in.
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                // Waits for a seeded title and not just the page, since the list fills
                // asynchronously.
                var venta = app.Shown<VentaPage>(p => AppHarness.Texts(p).Contains("Casa Lomas"));
                var texts = app.Run(() => AppHarness.Texts(venta).ToList());
                Assert.Contains("En Venta", texts);
                Assert.Contains("Departamento Roma", texts);
                Assert.Contains("Apartado", texts);
                // Texts returns only visible labels, so the empty-list label must be hidden while
                // items exist.
                Assert.DoesNotContain("No hay propiedades en venta.", texts);

                var tabs = app.Shown<TabPage>();
                // Selecting the second tab shows the rent page, which loads its own list.
                app.Run(() => tabs.CurrentPage = tabs.Children[1]);
                var renta = app.Shown<RentaPage>(p => AppHarness.Texts(p).Contains("Loft Condesa"));
                Assert.Contains("En Renta", app.Run(() => AppHarness.Texts(renta).ToList()));
            }
        }

        [Fact]
        public void AnEmptyCategoryShowsItsEmptyLabel()
        {
            // This seed has no properties, so readiness is judged by IsLoading turning false
            // instead of by a title.
            using (var app = new AppHarness(seed: "seed.vacio.json"))
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                var venta = app.Shown<VentaPage>(p => !((BeldaZo.ViewModel.VellaroViewModelBase)p.BindingContext).IsLoading);
                Assert.Contains("No hay propiedades en venta.", app.Run(() => AppHarness.Texts(venta).ToList()));
            }
        }

        [Fact]
        public void ATapOpensTheDetailsImagesAndTheWebPage()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                var venta = app.Shown<VentaPage>(p => AppHarness.Texts(p).Contains("Casa Lomas"));
                // TapRow finds the item with id 101 in the ItemsSource and notifies the ListView
                // with that row's cell.
                app.TapRow(venta, i => ((BeldaZo.Entities.Inmuebles)i).IdInmueble == 101);

                var detalle = app.Shown<DetalleUsuarioPage>(p => AppHarness.Texts(p).Contains("Casa Lomas"));
                var texts = app.Run(() => AppHarness.Texts(detalle).ToList());
                Assert.Contains("En Venta", texts);
                Assert.Contains("Casa de tres recámaras con jardín.", texts);
                Assert.Contains("Frente al parque", texts);
                // This property has two images in the carousel.
                Assert.Equal(2, app.Run(() => detalle.FindByName<CarouselViewControl>("Carousel").ItemsSource.Cast<object>().Count()));

                app.Tap(detalle, "Ir a la web");
                var web = app.Shown<WebViewPage>();
                // The web page's URL ends with the property id.
                Assert.EndsWith("/101", app.Run(() => ((UrlWebViewSource)AppHarness.All<WebView>(web).Single().Source).Url));
                // The back chevron is an icon drawn as label text, so Tap finds it by text and
                // climbs to the parent holding the tap recognizer.
                app.Tap(web, Views.Shared.Icon.FAChevronLeft);
                app.Until(() => app.Platform.Top is RootPage);
            }
        }

        [Fact]
        public void AnUnknownPropertyShowsTheServersError()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                var venta = app.Shown<VentaPage>();
                // Opens details for an id the seed lacks; the server's error message must appear
                // as a dialog.
                app.Run(() => venta.Navigation.PushAsync(new DetalleUsuarioPage(999)));
                app.Dialog("El inmueble no existe.");
            }
        }
    }
}
