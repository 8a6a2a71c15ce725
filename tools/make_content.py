#!/usr/bin/env python3
"""Makes the blank placeholder content (plain-fill PNGs, silent WAVs, sprite fonts, silent XACT music banks)
and src/Content/Content.mgcb. The art, sounds and music of the game are not in the repository; every file
this writes is a stand-in of the size the code implies. Run from anywhere: python3 tools/make_content.py"""
import os, struct, zlib, wave

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src", "Content")

# name: (width, height, RGBA fill); None = derive a plain colour from the name
ART = {
    "Art/Misc/Black": (1280, 720, (0, 0, 0, 255)),
    "Art/Space/Stars": (1280, 720, (0, 0, 0, 0)),
    **{f"Art/Space/{n}": (1280, 720, None) for n in ("bg3", "bg4", "bg5_v2", "bg6", "bg7", "bg8")},
    **{f"Art/Space/{n}": (256, 256, None) for n in ("Pluto_Lg", "Probe", "Mars", "Earth", "Core")},
    **{f"Art/Space/Cats/{n}": (48, 48, None) for n in "123"},
    "Art/Ships/Destroyer": (256, 128, None),
    "Art/Ships/Fighter": (32, 32, None), "Art/Ships/Raider": (32, 32, None), "Art/Ships/Bomber": (48, 48, None),
    "Art/Ships/Cruiser_Sm": (64, 64, None), "Art/Ships/Cruiser_Lg": (96, 96, None), "Art/Ships/Carrier": (128, 128, None),
    "Art/Ships/Kamikaze_1": (24, 24, None), "Art/Ships/Kamikaze_2": (24, 24, (255, 60, 60, 255)),
    "Art/Ships/Fighter_Laser": (64, 3, (255, 80, 80, 255)), "Art/Ships/Raider_Laser": (64, 3, (120, 200, 255, 255)),
    "Art/Ships/Missile": (68, 34, None),
    **{f"Art/Buildings/{n}": (s, s, None) for n, s in (
        ("Solar", 64), ("Energy_Node", 32), ("Miner", 48), ("Repair_Tower", 48), ("Metal_Maker", 48),
        ("Storage_Power", 48), ("Storage_Minerals", 48), ("Turret", 40), ("Missile_Launcher", 48),
        ("Mine_Chucker", 48), ("Modifier_Damage", 40), ("Modifier_Range", 40), ("Modifier_Cooldown", 40),
        ("Freeze_Ray", 48), ("Dark_Turret", 96), ("Dark_Turret_Full", 96), ("SpaceMine", 16),
        ("Repair_Tower_Laser_End", 19), ("Freeze_Ray_Laser_End", 19), ("Dark_Turret_Trail", 32))},
    "Art/Buildings/Energy_Node_Full": (32, 32, (220, 30, 30, 255)),
    "Art/Buildings/Miner_Red": (48, 48, (220, 30, 30, 255)),
    "Art/Buildings/Selected_Green": (34, 34, (0, 160, 0, 160)),
    **{f"Art/Buildings/{n}": (64, 3, None) for n in (
        "Repair_Tower_Laser", "Turret_Laser", "Energy_Link", "Build_Line_Grey", "Build_Line_Green",
        "Build_Line_Red", "Build_Line_Orange", "Build_Line_Teal")},
    **{f"Art/Minerals/{n}": (s, s, None) for n, s in (
        ("Blue_Sm", 24), ("Blue_Med", 32), ("Blue_Lg", 48), ("Rock_Blue", 40), ("Purple_Sm", 24),
        ("Purple_Med", 32), ("Gas", 48), ("Gas_Sm", 32))},
    # sheets: frame size x columns, frame size x rows (see Game1.LoadContent)
    "Art/Animations/Explosion": (64 * 4, 64 * 4, None), "Art/Animations/Missile_Explosion": (32 * 4, 32 * 2, None),
    "Art/Animations/BomberBomb_Explode": (64 * 4, 64 * 4, None), "Art/Animations/Bomber_Bomb": (28 * 3, 28, None),
    "Art/Animations/Bomber_Charge": (96 * 8, 96 * 8, (255, 255, 255, 40)), "Art/Animations/BlackHole": (128 * 12, 128 * 10, (0, 0, 0, 200)),
    "Art/HUD/Resources_Border_Top": (230, 60, None), "Art/HUD/Power_Bar": (8, 8, (0, 255, 255, 255)),
    "Art/HUD/Mineral_Bar": (8, 8, (50, 205, 50, 255)), "Art/HUD/Targeting_Ret": (32, 32, (255, 255, 255, 200)),
    "Art/HUD/Minimap_Bg": (187, 141, None), "Art/HUD/GameOver_Win": (1040, 100, None), "Art/HUD/GameOver_Lose": (840, 100, None),
    "Art/HUD/BuildMenu/Bg_Green": (563, 80, None), "Art/HUD/BuildMenu/Bg_Red": (563, 80, None),
    **{f"Art/HUD/BuildMenu/Frame_{n}": (75, 75, None) for n in ("Green", "Grey", "Red", "Disabled")},
    **{f"Art/HUD/BuildMenu/{n}": (64, 64, None) for n in (
        "Solar", "Energy", "Miner", "Repair_Tower", "Metal_Maker", "Storage_Power", "Storage_Minerals", "Turret",
        "Missile", "Mine_Chucker", "Modifier_Damage", "Modifier_Range", "Modifier_Cooldown", "Freeze_Ray")},
    **{f"Art/HUD/RightSide/{n}": (48, 64, None) for n in ("Sell", "Sell_Mineral", "Convert_LRM", "Convert_SRM", "FreezeRay")},
    "Art/HUD/UpgradePanel/Bg": (200, 260, None), "Art/HUD/UpgradePanel/Bg_Sm": (200, 160, None),
    **{f"Art/HUD/UpgradePanel/{n}": (60, 60, None) for n in ("Damage", "Range", "Cooldown", "Power", "Mineral", "Solar")},
    "Art/HUD/Video/Bg": (140, 140, None),
    **{f"Art/HUD/Video/{n}": (126, 126, None) for n in ("Logo_RogueAI", "Logo_Human", "Hamster")},
    **{f"Art/HUD/Video/Static{n}": (126, 126, (128, 128, 128, 60)) for n in "123"},
    "Art/HUD/Paused/Menu_Selection": (420, 40, None), "Art/HUD/Paused/Adjustment": (600, 200, None),
    "Art/HUD/Paused/Tutorial": (800, 450, None),
    **{f"Art/Menu/{n}": (1280, 720, None) for n in ("Bg", "Bg1", "Bg2", "Bg3")},
    "Art/Menu/Campaign_Map_Sm": (300, 166, None), "Art/Menu/Campaign_Map_Lg": (1000, 554, None),
    "Art/Menu/Campaign_Map_Lg_2": (1000, 554, None), "Art/Menu/Tab_Human": (100, 100, None),
    "Art/Menu/Tab_Hamster": (100, 100, None), "Art/Menu/List_Selected": (400, 60, None),
    "Art/Menu/Campaign_Map_Shade": (400, 60, (0, 0, 0, 160)),
    **{f"Art/Menu/Difficulty{n}": (320, 130, None) for n in "123"},
    **{f"Art/Menu/Intro_{n}": (800, 400, None) for n in "123"},
    "Art/Menu/Ending_Human_Text": (800, 200, None), "Art/Menu/Ending_Logo": (532, 150, None), "Art/Menu/Ending_1": (800, 300, None),
    **{f"Art/Menu/Scroller/{n}": (380, 200, None) for n in (
        "Dihydrogen", "Pluto", "DotDotDot", "Saturn", "Uranus", "PlanetName", "Mars", "Earth", "EdgeOfSpace",
        "DarkSide", "Medulla", "PurpleFecal", "ShedLove", "WhatTheF", "AlmostCore", "Core")},
    **{f"Art/Tutorials/{n}": (700, 400, None) for n in (
        "Intro", "Screen_Adjustment", "Tutorial", "Miners", "Upgrading", "Upgrading_Complete",
        "Constructing_Buildings", "Construct_Turret", "Turret_Complete", "End")},
}
SOUNDS = ["Bomb_Explode", "Bomber_Charge", "Explosion_2", "Missile_LRM_Launch", "Missile_SRM_Launch", "Laser4",
          "Error", "Menu_Select", "Menu_Beep", "Campaign_Menu_Grow", "Building_Place", "Building_Complete",
          "Build_Select", "Build_Upgrade", "Planet_Teleport", "Raider_Teleport", "Objective_Complete",
          "Objective_Failed", "DarkTurret_Fire", "OhhShit", "Cat_Launch"]
FONTS = {"Courier10": ("DejaVu Sans Mono", 10), "Verdana": ("DejaVu Sans", 9)}
CUES = ["MainMenu", "Bg1", "Bg2", "Bg3", "Bg4", "Bg5", "Bg6", "BgAction"]


def colour(name):
    h = zlib.crc32(name.encode())
    return (40 + h % 160, 40 + (h >> 8) % 160, 40 + (h >> 16) % 160, 255)


def png(path, w, h, rgba):
    row = b"\0" + bytes(rgba) * w
    chunk = lambda t, d: struct.pack(">I", len(d)) + t + d + struct.pack(">I", zlib.crc32(t + d))
    data = b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 6, 0, 0, 0)) \
        + chunk(b"IDAT", zlib.compress(row * h, 9)) + chunk(b"IEND", b"")
    open(path, "wb").write(data)


def xact(folder):
    wav = bytes(1600)  # 800 silent 16-bit mono samples at 8000 Hz
    xgs = struct.pack("<4sHHHQBHHIHHHII16sIIIII", b"XGSF", 0x2D, 42, 0, 0, 3, 1, 0, 0, 0, 0, 0, 77, 0, bytes(16), 87, 0, 0, 0, 0)
    xgs += struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, 0xB4, 0x02) + b"Music\0"
    xwb = struct.pack("<4sII", b"WBND", 46, 44) + struct.pack("<10I", 52, 84, 136, 24, 0, 0, 0, 0, 160, len(wav))
    xwb += struct.pack("<II64sIII", 0, 1, b"Wave Bank", 24, 0, 4)
    xwb += struct.pack("<6I", 800 << 4, 0x8103E804, 0, len(wav), 0, 0) + wav
    names = b"".join(c.encode() + b"\0" for c in CUES)
    cues_at = 138 + len(names); sound_at = cues_at + 5 * len(CUES); events_at = sound_at + 19
    xsb = struct.pack("<4sHHHQBHHHHBHHHIII", b"SDBK", 0x2E, 43, 0, 0, 1, len(CUES), 0, 0, len(CUES), 1, 1, len(names), 0, cues_at, 0, 138)
    xsb += struct.pack("<IIIIQI", 0, 0, 0, 74, 0, sound_at) + struct.pack("<64s", b"Wave Bank") + names
    xsb += b"".join(struct.pack("<BI", 0, sound_at) for _ in CUES)
    xsb += struct.pack("<BHBhBHBBIHH", 0x01, 0, 0xB4, 0, 0, 19, 1, 0xB4, events_at, 0, 0)
    xsb += struct.pack("<BIHHHBBI", 1, 1, 0, 0, 0, 0, 255, 0)
    for name, data in (("Rogue AI.xgs", xgs), ("Wave Bank.xwb", xwb), ("Sound Bank.xsb", xsb)):
        open(os.path.join(folder, name), "wb").write(data)


def main():
    mgcb = ["/outputDir:bin/$(Platform)", "/intermediateDir:obj/$(Platform)", "/platform:DesktopGL",
            "/config:", "/profile:Reach", "/compress:False", ""]
    for name, (w, h, fill) in ART.items():
        path = os.path.join(ROOT, name + ".png")
        os.makedirs(os.path.dirname(path), exist_ok=True)
        png(path, w, h, fill or colour(name))
        mgcb += [f"#begin {name}.png", "/importer:TextureImporter", "/processor:TextureProcessor",
                 "/processorParam:PremultiplyAlpha=True", "/processorParam:TextureFormat=Color", f"/build:{name}.png", ""]
    os.makedirs(os.path.join(ROOT, "Sound"), exist_ok=True)
    for name in SOUNDS:
        with wave.open(os.path.join(ROOT, "Sound", name + ".wav"), "wb") as w:
            w.setnchannels(1); w.setsampwidth(2); w.setframerate(22050); w.writeframes(bytes(2 * 2205))
        mgcb += [f"#begin Sound/{name}.wav", "/importer:WavImporter", "/processor:SoundEffectProcessor",
                 "/processorParam:Quality=Best", f"/build:Sound/{name}.wav", ""]
    os.makedirs(os.path.join(ROOT, "Fonts"), exist_ok=True)
    for name, (face, size) in FONTS.items():
        open(os.path.join(ROOT, "Fonts", name + ".spritefont"), "w").write(
            '<?xml version="1.0" encoding="utf-8"?>\n<XnaContent xmlns:Graphics="Microsoft.Xna.Framework.Content.Pipeline.Graphics">\n'
            f'  <Asset Type="Graphics:FontDescription">\n    <FontName>{face}</FontName>\n    <Size>{size}</Size>\n'
            '    <Spacing>0</Spacing>\n    <UseKerning>true</UseKerning>\n    <Style>Regular</Style>\n'
            '    <CharacterRegions>\n      <CharacterRegion>\n        <Start>&#32;</Start>\n        <End>&#126;</End>\n'
            '      </CharacterRegion>\n    </CharacterRegions>\n  </Asset>\n</XnaContent>\n')
        mgcb += [f"#begin Fonts/{name}.spritefont", "/importer:FontDescriptionImporter",
                 "/processor:FontDescriptionProcessor", "/processorParam:TextureFormat=Compressed", f"/build:Fonts/{name}.spritefont", ""]
    os.makedirs(os.path.join(ROOT, "Sound", "Music"), exist_ok=True)
    xact(os.path.join(ROOT, "Sound", "Music"))
    open(os.path.join(ROOT, "Content.mgcb"), "w").write("\n".join(mgcb))


if __name__ == "__main__":
    main()
