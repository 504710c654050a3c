/*
 * Builds a full-screen Google map page on Xamarin.Forms. The constructor first runs
 * InitializeComponent, which loads the XAML and creates the `map` control. It then calls
 * Initialize, which hides the navigation bar and sets the map's starting camera. Initialize also
 * turns off the map's zoom, compass and toolbar controls, and finally calls MapStyle to apply a
 * custom JSON theme. Initialize must run after InitializeComponent, because every step in it reads
 * `map`.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using BeldaZo.Helpers;
using Newtonsoft.Json;
using BeldaZo.Models;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViajePage : ContentPage
    {
        private string _origenColor = "#DC0083";
        private string _destinoColor = "#606060";
        private string _lineColor = "#fd3f6a";

        /// <summary>
        /// These three values feed only the initial camera in Initialize, so the map first opens
        /// centered on this latitude and longitude at zoom 15.
        /// </summary>
        double _defaultZoomLevel = 15.0;
        double _defaultLatitud = 19.432601;
        double _defaultLongitud = -99.133342;
        double _tilt = 90;
        double _rotation = 0;

        double _delta = 0.008;

        /// <summary>
        /// InitializeComponent has to come first: Initialize dereferences `map`, which is null
        /// until the XAML has been loaded.
        /// </summary>
        public ViajePage(long idRutaDia)
        {
            InitializeComponent();
            Initialize();

        }

        /// <summary>
        /// Everything here configures the map before it is first shown. The camera, UI and style
        /// settings are therefore in place on the first frame, rather than being applied after the
        /// map has rendered with defaults.
        /// </summary>
        private void Initialize()
        {
            // When the page is pushed onto a NavigationPage, this suppresses that page's bar so
            // the map fills the screen; outside a NavigationPage it has no visible effect.
            NavigationPage.SetHasNavigationBar(this, false);
            // InitialCameraUpdate is a starting position only. It sets where the camera begins
            // when the map is created and does not lock the view, so the user can still pan and
            // zoom away from it.
            map.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(_defaultLatitud, _defaultLongitud), _defaultZoomLevel);
            // The built-in zoom buttons, compass and map toolbar are all hidden, so the only map
            // interaction left is through gestures.
            map.UiSettings.ZoomControlsEnabled = false;
            map.UiSettings.CompassEnabled = false;
            map.UiSettings.MapToolbarEnabled = false;

            MapStyle();
        }

        private async void OnItemTapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The method name shadows the MapStyle type inside this class, which is why the type is
        /// written with its full namespace when the style is applied.
        /// </summary>
        void MapStyle()
        {
            // The verbatim string lets the JSON span many lines, and single quotes avoid doubling
            // double quotes. The rules are order-sensitive: for example, labels are first hidden
            // for all features, then text labels are brought back as simplified. Changing the
            // order of rules changes which setting wins.
            string mapStyle = @"[
                {
                    'featureType': 'all',
                    'elementType': 'all',
                    'stylers': [
                        {
                            'hue': '#ff0000'
                        },
                        {
                            'visibility': 'on'
                        }
                    ]
                },
                {
                    'featureType': 'all',
                    'elementType': 'labels',
                    'stylers': [
                        {
                            'visibility': 'off'
                        }
                    ]
                },
                {
                    'featureType': 'all',
                    'elementType': 'labels.text',
                    'stylers': [
                        {
                            'visibility': 'simplified'
                        }
                    ]
                },
                {
                    'featureType': 'all',
                    'elementType': 'labels.text.stroke',
                    'stylers': [
                        {
                            'visibility': 'simplified'
                        }
                    ]
                },
                {
                    'featureType': 'all',
                    'elementType': 'labels.icon',
                    'stylers': [
                        {
                            'saturation': '-100'
                        },
                        {
                            'lightness': '7'
                        },
                        {
                            'visibility': 'simplified'
                        },
                        {
                            'hue': '#00ff23'
                        }
                    ]
                },
                {
                    'featureType': 'administrative',
                    'elementType': 'geometry',
                    'stylers': [
                        {
                            'visibility': 'off'
                        }
                    ]
                },
                {
                    'featureType': 'landscape',
                    'elementType': 'all',
                    'stylers': [
                        {
                            'hue': '#ff5c00'
                        },
                        {
                            'saturation': '-61'
                        },
                        {
                            'visibility': 'on'
                        },
                        {
                            'gamma': '1.96'
                        },
                        {
                            'lightness': '4'
                        }
                    ]
                },
                {
                    'featureType': 'landscape',
                    'elementType': 'labels.text',
                    'stylers': [
                        {
                            'color': '#000000'
                        },
                        {
                            'visibility': 'simplified'
                        }
                    ]
                },
                {
                    'featureType': 'poi',
                    'elementType': 'all',
                    'stylers': [
                        {
                            'saturation': -78
                        },
                        {
                            'hue': '#6600ff'
                        },
                        {
                            'lightness': -47
                        },
                        {
                            'visibility': 'off'
                        }
                    ]
                },
                {
                    'featureType': 'road',
                    'elementType': 'all',
                    'stylers': [
                        {
                            'hue': '#5e00ff'
                        },
                        {
                            'saturation': -79
                        },
                        {
                            'visibility': 'on'
                        }
                    ]
                },
                {
                    'featureType': 'road.local',
                    'elementType': 'all',
                    'stylers': [
                        {
                            'lightness': 30
                        },
                        {
                            'weight': 1.3
                        }
                    ]
                },
                {
                    'featureType': 'transit',
                    'elementType': 'all',
                    'stylers': [
                        {
                            'visibility': 'on'
                        },
                        {
                            'hue': '#5e00ff'
                        },
                        {
                            'saturation': '-100'
                        }
                    ]
                },
                {
                    'featureType': 'transit.line',
                    'elementType': 'all',
                    'stylers': [
                        {
                            'saturation': -72
                        }
                    ]
                },
                {
                    'featureType': 'water',
                    'elementType': 'all',
                    'stylers': [
                        {
                            'saturation': -65
                        },
                        {
                            'hue': '#1900ff'
                        },
                        {
                            'lightness': 8
                        }
                    ]
                }
            ]";


            // FromJson turns the style text into a MapStyle object, and assigning it to the map's
            // MapStyle property restyles the map's base layer.
            map.MapStyle = Xamarin.Forms.GoogleMaps.MapStyle.FromJson(mapStyle);
        }
    }
}
