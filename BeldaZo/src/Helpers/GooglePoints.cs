/*
 * Supplies a fixed map style as JSON text for a map control: a muted, mostly desaturated look with
 * points of interest hidden and labels reduced. The method builds no data and returns the same
 * literal on every call, so any change to the look is an edit to that text.
 */
namespace BeldaZo.Helpers
{
    /// <summary>
    /// Static holder with no state, so MapStyle can be called from any page without creating an
    /// instance.
    /// </summary>
    public static class GooglePoints
    {

        /// <summary>
        /// Returns a JSON array of style rules. Each rule names a featureType and an elementType
        /// and lists stylers such as hue, saturation, lightness, visibility, gamma or weight.
        /// </summary>
        public static string MapStyle()
        {
            // Rules apply in array order, so a later rule overrides an earlier one where they
            // overlap. All labels are first switched off, then the following rules set
            // labels.text, labels.text.stroke and labels.icon to simplified, which brings text and
            // icons back in reduced form. Points of interest and administrative geometry are
            // switched off. Landscape, roads, transit and water get negative saturation, and
            // transit at -100 shows in grey. Local roads are lightened by 30 and drawn at weight
            // 1.3. The verbatim string uses single quotes so none need escaping; strict JSON wants
            // double quotes, so whatever reads this text has to accept single-quoted strings.
            string JsonStyle = @"[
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
            // The text is returned unparsed and nothing here checks it, so an error in the literal
            // shows up only where the caller parses it.
            return JsonStyle;
        }
    }
}
