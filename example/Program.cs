using TorroDex.GraphicalFormBuilders;

var boreholl = new Boreholl
{
    Name = "СЗ-4",
    BorehollKind = BorehollKind.SimpleStaticSoundingBorehollKind,
    HeadResistanceProbes = new() { [1] = 4, [5] = 12, [9] = 8 },
    LateralResistanceProbes = new() { [1] = 40, [5] = 60, [9] = 90 }
};
var button = new Button { Text = "Паспорт скважины СЗ-4", Dock = DockStyle.Fill };
button.Click += (sender, e) => new BorehollPassportCreator().Create(boreholl, null);
var window = new Form { Text = "TorroDex" };
window.Controls.Add(button);
Application.Run(window);
