/*
 * Builds one simple static-sounding boreholl with head and lateral readings keyed by depths 1, 5
 * and 9 m, and shows a window-filling button whose click passes it to
 * BorehollPassportCreator.Create.
 */
using TorroDex.GraphicalFormBuilders;

var boreholl = new Boreholl
{
    BorehollKind = BorehollKind.SimpleStaticSoundingBorehollKind,
    HeadResistanceProbes = new() { [1] = 4, [5] = 12, [9] = 8 },
    LateralResistanceProbes = new() { [1] = 40, [5] = 60, [9] = 90 }
};
var button = new Button { Text = "Паспорт скважины", Dock = DockStyle.Fill };
button.Click += (sender, e) => new BorehollPassportCreator().Create(boreholl, null);
Application.Run(new Form { Controls = { button } });
