/*
 * Holds one queued fan letter: an id, a wait value, 20 text arguments built from player state, and
 * private copies of a comic and publisher. Init fills these. Execute queues three windows that
 * show the letter, and ExecuteBonus runs the letter's bonus script into scrWindow_. Save and Load
 * write and read the fields in a fixed order so a pending letter survives a save.
 */
using System;
using System.Linq;
using UnityEngine;
using bririlin.unity.util;
using bririlin.unity.ui;
using mySystem.lib.counter;
using mySystem.ui;
using java.io;
using java.util;
using script;
using main;
using objects;
using system;
namespace resource {
    public class FanLetterEvent {
        public int fanLetterId_;
        public int wait_;
        public string[] args_;
        public Vector scrWindow_;
        public Comic comic_;
        public Publisher publisher_;
        public FanLetterEvent() : base() {
            scrWindow_ = new Vector();
        }
        public void Init(int fanLetterId, int wait, Comic comic, Publisher publisher) {
            fanLetterId_ = fanLetterId;
            wait_ = wait;
            // Every one of the 20 slots starts empty so unset arguments join as empty text in
            // Execute.
            args_ = new string[20];
            for (int i = 0; i < args_.Length; i++) {
                args_[i] = "";
            }
            AppData ap = AppData.GetInstance();
            Player player = ap.player;
            args_[0] = player.GetFullName();
            args_[1] = player.GetFamilyName(true);
            // Slots 2, 3 and 7 to 10 are filled only for create types 2 and 3, from the serialized
            // comic and requested publisher.
            if (player.createType_ == 2 || player.createType_ == 3) {
                Comic targetComic = ap.GetComic(player.serialIndex_);
                Publisher targetPub = ap.publishData_[player.myRoad_][player.requestIndex_];
                args_[2] = targetComic.name_;
                args_[3] = targetPub.name;
                args_[7] = ap.comTheme_[targetComic.setting_[1]].name;
                args_[8] = ap.comStage_[targetComic.setting_[2]].name;
                args_[9] = ap.comSetting_[targetComic.setting_[0]].name;
                args_[10] = targetPub.name;
            }
            args_[4] = player.firstComicName_;
            if (0 < ap.comicList_.Size()) {
                int rand = CanvasEx.GetRandInt(bririlin.unity.ui.Canvas.GetInstance(), ap.comicList_.Size());
                Comic targetComic = (Comic)ap.comicList_.ElementAt(rand);
                args_[5] = targetComic.name_;
            }
            // Searches from the end of the comic list, so slot 6 gets the last comic in state 20,
            // 10 or 17.
            for (int i = ap.comicList_.Size() - 1; 0 <= i; i--) {
                Comic targetComic = (Comic)ap.comicList_.ElementAt(i);
                if (targetComic.comicState_ == 20 || targetComic.comicState_ == 10 || targetComic.comicState_ == 17) {
                    args_[6] = targetComic.name_;
                    break;
                }
            }
            try {
                byte[] buffer;
                // Copies the comic and publisher by saving both into one byte buffer and loading
                // them back in the same order. Later changes to the passed objects do not reach
                // comic_ or publisher_. On any exception it only logs, leaving those fields as
                // they were.
                ByteArrayOutputStream bout = new ByteArrayOutputStream();
                DataOutputStream dout = new DataOutputStream(bout);
                if (comic != null) {
                    comic.Save(dout);
                }
                if (publisher != null) {
                    publisher.Save(dout);
                }
                buffer = bout.ToByteArray();
                dout.Close();
                bout.Close();
                ByteArrayInputStream bin = new ByteArrayInputStream(buffer);
                DataInputStream din = new DataInputStream(bin);
                if (comic != null) {
                    comic_ = new Comic();
                    comic_.Load(din);
                }
                if (publisher != null) {
                    publisher_ = new Publisher();
                    publisher_.Load(din);
                }
                din.Close();
                bin.Close();
            } catch (System.Exception e) {
                Log.Info(e);
            }
        }
        public void Execute() {
            AppData ap = AppData.GetInstance();
            string args_all = string.Empty;
            // Joins the 20 arguments with tabs for the news window.
            for (int i = 0; i < args_.Length; i++) {
                if (i != 0) {
                    args_all += "\t";
                }
                args_all += args_[i];
            }
            FanLetter fanLetter = ap.fanLetter_[fanLetterId_];
            string letter = string.Empty;
            // Entries of -1 are skipped. The first piece is followed by a newline and the last is
            // preceded by one, and in English every piece also ends in a newline. Pieces a, -1, b,
            // c give "a\nb\nc", or "a\n\nb\n\nc\n" in English.
            for (int i = 0; i < fanLetter.letter_.Length; i++) {
                if (fanLetter.letter_[i] == -1) {
                    continue;
                }
                if (i == fanLetter.letter_.Length - 1) {
                    letter += "\n";
                }
                letter += ap.fanLetterTable_[fanLetter.letter_[i]].text_;
                if (Language.English()) {
                    letter += "\n";
                }
                if (i == 0) {
                    letter += "\n";
                }
            }
            // Queues a notice dialog, then the letter as a news window, then the fan letter event
            // window that carries this object and its copies.
            ap.subEvent.AddElement(EventWindow.CreateDialogWindow(-1, KairoText.LT("読者から" + "" + "ﾌｧﾝﾚﾀｰが\n" + "" + "届きました"), 0));
            EventWindow newsWindow = EventWindow.CreateNewsWindow(-1, 1, fanLetter.name_, letter, args_all);
            ap.subEvent.AddElement(newsWindow);
            ap.subEvent.AddElement(EventWindow.CreateFanLetterEvent(-1, this, comic_, publisher_));
        }
        public void ExecuteBonus() {
            AppData ap = AppData.GetInstance();
            FanLetter fanLetter = ap.fanLetter_[fanLetterId_];
            script.SerialEvent.MoveAnalysis(scrWindow_, fanLetter.bonusScr_, fanLetter.bonusRepParam_, comic_, publisher_, false);
        }
        /// <summary>
        /// Writes the id, wait, every argument, then a 1/0 presence flag before each of comic and
        /// publisher. Load reads exactly this order.
        /// </summary>
        public void Save(DataOutputStream var_out) {
            mySystem.io.MyConnection.WriteInt(var_out, fanLetterId_);
            mySystem.io.MyConnection.WriteInt(var_out, wait_);
            for (int i = 0; i < args_.Length; i++) {
                mySystem.io.MyConnection.WriteString(var_out, args_[i]);
            }
            mySystem.io.MyConnection.WriteInt(var_out, comic_ != null ? 1 : 0);
            if (comic_ != null) {
                comic_.Save(var_out);
            }
            mySystem.io.MyConnection.WriteInt(var_out, publisher_ != null ? 1 : 0);
            if (publisher_ != null) {
                publisher_.Save(var_out);
            }
        }
        public void Load(DataInputStream var_in) {
            // Always reads 20 strings, so the stream has to come from Save with a 20-slot args_.
            args_ = new string[20];
            for (int i = 0; i < args_.Length; i++) {
                args_[i] = "";
            }
            fanLetterId_ = mySystem.io.MyConnection.ReadInt(var_in);
            wait_ = mySystem.io.MyConnection.ReadInt(var_in);
            for (int i = 0; i < args_.Length; i++) {
                args_[i] = mySystem.io.MyConnection.ReadString(var_in);
            }
            // A flag of 0 clears the field; any other value loads a new object from the stream.
            int cmpe = mySystem.io.MyConnection.ReadInt(var_in);
            if (cmpe == 0) {
                comic_ = null;
            } else {
                comic_ = new Comic();
                comic_.Load(var_in);
            }
            int cmpp = mySystem.io.MyConnection.ReadInt(var_in);
            if (cmpp == 0) {
                publisher_ = null;
            } else {
                publisher_ = new Publisher();
                publisher_.Load(var_in);
            }
        }
    }
}
