// Stands in for the partner stock APIs that the site tells of holds, releases and sales of Hong Kong and USA stones
// (Page_Class/BotswanaServices.cs, with the RALLEREXDB database) and asks for their stock and sales (Page_Class/
// Master.cs OtherServices), on 127.0.0.1:PARTNERS_PORT (8096), pointed at by Web.config's appSettings:
// - Hong Kong (http://203.0.113.10:82/api, HongkongApiUrl): POST /api/auth/login (JSON log-in) → {success, data:
//   {token, name}}; with that Bearer token, POST /api/diamapi/updatestonestatus {items: [{itemCD, qty, amount}],
//   status H|U|C} → {success, data: "Stock updated successfully" | "Stock Unfreezed successfully" | "Stock confirmed
//   successfully" | why not}; /api/diamapi/getcustomstock {itemCD: [...]} (held) and getsoldstock (sold) → {success,
//   data: [...]}, getsoldstock only the stones sold from fromDate to toDate when sent (the salesperson's USA/HK
//   packets page, User_USAOrHKPacketInfo, lists them too).
// - USA/Belgium (https://partner-api.example/api/belgium, BelgiumApiUrl; https://stockfeed.example/api/belgium,
//   StockFeedApiUrl): POST /api/belgium/get-token (form username, password) → {token}; with it, botswana-disc-update
//   (form packetno, operation HOLD|UNHOLD, user: Botswana_Sold for a sale) → {output: [{ST, MSG}]}, MSG "Hold Request of
//   Stock is Placed" | "Hold Stock is Released" | why not; botswana-inhand-onmemo / consign-inhand-onmemo (held) and
//   botswana-sold / consign-sold (sold, from from_date to to_date when sent) → {record: [...], message, code}, each
//   with Location USA (the site writes only its USA stones there).
// It keeps each stone's state in PARTNERS_DIR (run/partners)/stock.json, {"hk": {itemCD: {...}}, "usa": {packetno:
// {...}}} with status held|released|sold, "by", the account that logged in, and "time", when it was held, released or
// sold (the lists' transTime / TransDate / TransTime). A USA stone is on the botswana-* lists, or on the consign-* lists
// when written there with "list": "consign". A stone held or sold by another account
// (e.g. written there with "by": "partner") is refused, and so is a release of a stone it never held. Every request
// is appended to calls.log as one JSON line {time, path, by, body}.
'use strict';
const http = require('http');
const fs = require('fs');
const path = require('path');

const PORT = Number(process.env.PARTNERS_PORT || 8096);
const DIR = path.resolve(process.env.PARTNERS_DIR || path.join(__dirname, '..', '..', 'run', 'partners'));
const STATE = path.join(DIR, 'stock.json');
fs.mkdirSync(DIR, { recursive: true });
const tokens = {};

const load = () => fs.existsSync(STATE) ? JSON.parse(fs.readFileSync(STATE, 'utf8')) : {};
// Whether a stone may go to state `to` for account `by`.
const allowed = (s, by, to) => s ? s.status === 'released' || s.by === by && (s.status !== 'sold' || to === 'sold') : to !== 'released';
// A date as the page's range sends it (dd-mm-yyyy, dd/mm/yyyy or yyyy-mm-dd) → yyyy-mm-dd; '' when none is sent.
const day = d => { const m = String(d || '').match(/^(\d{1,2})[-\/](\d{1,2})[-\/](\d{4})/);
  return m ? `${m[3]}-${m[2].padStart(2, '0')}-${m[1].padStart(2, '0')}` : String(d || '').slice(0, 10); };
const list = (stock, status, keys, on, from, to) => Object.entries(stock || {}).filter(([k, s]) => s.status === status && (!keys.length || keys.includes(k)) &&
  (!on || (s.list || 'botswana') === on) && (!day(from) || String(s.time || '') >= day(from)) && (!day(to) || String(s.time || '').slice(0, 10) <= day(to)));

function answer(route, body, by) {
  const state = load(), hk = state.hk = state.hk || {}, usa = state.usa = state.usa || {};
  if (route === '/api/auth/login' || route === '/api/belgium/get-token') {
    const user = body.UserName || body.Username || body.username;
    if (!user) return [401, { success: false, error: 'Invalid login' }];
    const t = 'T' + Math.random().toString(36).slice(2);
    tokens[t] = user;
    return [200, route === '/api/auth/login' ? { success: true, data: { token: t, name: user }, error: null } : { token: t }];
  }
  if (!by) return [401, { success: false, error: 'Unauthorized', message: 'Unauthorized', code: 401 }];
  let out;
  if (route === '/api/diamapi/updatestonestatus') {
    const to = { H: 'held', U: 'released', C: 'sold' }[body.status];
    const items = body.items || [], refused = items.filter(i => !allowed(hk[i.itemCD], by, to)).map(i => i.itemCD);
    if (!to || refused.length) out = [200, { success: false, data: 'Stock not available: ' + refused.join(','), error: null }];
    else {
      items.forEach(i => hk[i.itemCD] = { status: to, by, qty: i.qty, amount: i.amount, holdDuration: body.holdDuration, time: new Date().toISOString() });
      out = [200, { success: true, data: { held: 'Stock updated successfully', released: 'Stock Unfreezed successfully', sold: 'Stock confirmed successfully' }[to], error: null }];
    }
  } else if (route === '/api/diamapi/getcustomstock' || route === '/api/diamapi/getsoldstock') {
    const rows = list(hk, route.endsWith('soldstock') ? 'sold' : 'held', (body.itemCD || []).filter(Boolean), null, body.fromDate, body.toDate);
    out = [200, { success: true, data: rows.map(([k, s]) => ({ packetNo: k, stage: s.status, weight: Number(s.qty) || 0, disc_Perc: '0',
      netRate: String(s.amount || 0), comments: s.by, location: 'HONG KONG', CustomerName: s.by, transTime: s.time, TransDate: s.time })), error: null }];
  } else if (route === '/api/belgium/botswana-disc-update') {
    const to = body.operation === 'UNHOLD' ? 'released' : body.user === 'Botswana_Sold' ? 'sold' : 'held';
    if (!allowed(usa[body.packetno], by, to)) out = [200, { output: [{ ST: 0, MSG: 'Stock not available: ' + body.packetno }], message: 'Fail', code: 200 }];
    else {
      usa[body.packetno] = { list: (usa[body.packetno] || {}).list, time: new Date().toISOString(), status: to, by, lab: body.lab, wgt: body.wgt, rate: body.rate, discper: body.discper, adrate: body.adrate, note: body.note, user_from: body.user_from };
      out = [200, { output: [{ ST: 1, MSG: to === 'released' ? 'Hold Stock is Released' : 'Hold Request of Stock is Placed' }], message: 'Success', code: 200 }];
    }
  } else if (/^\/api\/belgium\/(botswana|consign)-(inhand-onmemo|sold)$/.test(route)) {
    const keys = String(body.report || body.packet || '').split(',').filter(Boolean);
    const rows = list(usa, route.endsWith('sold') ? 'sold' : 'held', keys, route.split('/').pop().split('-')[0], body.from_date, body.to_date);
    out = [200, { record: rows.map(([k, s]) => ({ PacketNo: k, ReportNo: k, Stage: s.status, Weight: Number(s.wgt) || 0, Rate: Number(s.rate) || 0,
      Disc: Number(s.discper) || 0, NetRate: Number(s.adrate) || 0, Lab: s.lab || '', Location: 'USA', Comments: s.note, Customer: s.user_from,
      TransTime: s.time })), message: 'Success', code: 200 }];
  } else return [404, { success: false, error: 'Unknown path ' + route }];
  fs.writeFileSync(STATE, JSON.stringify(state, null, 1));
  return out;
}

http.createServer((req, res) => {
  let raw = '';
  req.on('data', c => raw += c);
  req.on('end', () => {
    let body;
    try { body = /json/.test(req.headers['content-type'] || '') ? JSON.parse(raw || '{}') : Object.fromEntries(new URLSearchParams(raw)); }
    catch (e) { body = {}; }
    const route = req.url.split('?')[0], by = tokens[(req.headers.authorization || '').replace(/^Bearer\s+/i, '')];
    const [code, reply] = answer(route, body, by);
    fs.appendFileSync(path.join(DIR, 'calls.log'), JSON.stringify({ time: new Date().toISOString(), path: route, by: by || null, body }) + '\n');
    console.log(new Date().toISOString(), req.method, route, code);
    res.writeHead(code, { 'Content-Type': 'application/json; charset=utf-8' });
    res.end(JSON.stringify(reply));
  });
}).listen(PORT, '127.0.0.1', () => console.log(`partner stock APIs stand-in on 127.0.0.1:${PORT}, state in ${DIR}`));
